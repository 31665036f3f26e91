using UnityEngine;
/// <summary>
/// Home and player page.
/// 
/// This script toggles the background object between the player page and home.
/// </summary>
public class HomeAndPlayerPage:MonoBehaviour
{
	public HomeAndPlayerPage ()
	{
	}
	
	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_PLAYERPAGE_AND_HOME);
	}
	
	void Update ()
	{
	}
	//Called to toggle the background object.
		private void PlayerpageAndHome ()
		{
			GameObject backgroundObj = transform.GetChild (0).gameObject;
			if (backgroundObj.activeSelf == false) {
				backgroundObj.SetActive (true);
			} else {
				backgroundObj.SetActive (false);
			}
			// Guide 2's finger points at this page's button: the tap moves the guide on.
			if (ServiceFactory.SharedFactory.GetGuideService ().GetGuideIndex () == 2) {
				ServiceFactory.SharedFactory.GetGuideService ().SetGuideStepToNext ();
				NotificationCenter.DefaultCenter.PostNotification (this, NotificationConstant.UI_START_MOVE_FINGER);
			}
		}
}
