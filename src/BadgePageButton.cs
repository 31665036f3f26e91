using UnityEngine;

public class BadgePageButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Forwards to the BadgePageController on the parent, which must have one.
    /// </summary>
    private void BadgePanelHide()
    {
        transform.parent.GetComponent<BadgePageController>().BadgePanelHide();
    }

    private void UpgradeBadge()
    {
        transform.parent.GetComponent<BadgePageController>().UpgradeBadge();
    }
}
