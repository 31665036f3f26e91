/*
 * Once the shared player comes within effectDistance of the second child, shakes that child's
 * first child up and down and shows the third child as an effect for 2.8 seconds. Reset rearms it
 * and shows the second child again.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class RoadFallDown : MonoBehaviour
{
    public float effectDistance = 100f;

    private bool effectStarted;
    private GameObject effect;

    private void Awake()
    {
        effect = transform.GetChild(2).gameObject;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    public void Reset()
    {
        effectStarted = false;
        effect.SetActive(false);
        // The second child is shown again here because SideMover hides it once its move completes.
        transform.GetChild(1).gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Player.sharedPlayer() != null && !effectStarted && Vector3.Distance(transform.GetChild(1).transform.position, Player.sharedPlayer().transform.position) <= effectDistance)
        {
            // Sixty yoyo loops of 0.08 s, each moving 0.05 down relative to the current position
            // and back, give about 4.8 s of shaking.
            HOTween.To(transform.GetChild(1).GetChild(0).transform, 0.08f, new TweenParms()
                .Prop("localPosition", new Vector3(0, -0.05f, 0),true)
                .Loops(60, LoopType.Yoyo)
                .Ease(EaseType.Linear));

            // The flag stops this from firing again on later frames until Reset clears it.
            effectStarted = true;
            effect.SetActive(true);
            StartCoroutine(hideEffect());
        }
    }

    IEnumerator hideEffect()
    {
        yield return new WaitForSeconds(2.8f);
        effect.SetActive(false);
    }
}
