/*
 * Shows and hides an assigned loading panel. Start registers for the show and hide notifications,
 * and the two public methods set the panel active or inactive.
 */
using UnityEngine;

public class JuhuaLoadingPanelController:MonoBehaviour
{
	public GameObject juHuaLoadingPanel;

		void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_LOADING_JUHUA_PANEL_SHOW);
		NotificationCenter.DefaultCenter.AddObserver (this, NotificationConstant.UI_LOADING_JUHUA_PANEL_HIDE);
	}

	void Update ()
	{
		
	}
	
	public void LoadingPnaelShow ()
	{
		juHuaLoadingPanel.gameObject.SetActive (true);
		Debug.LogError ("indeeed xianshi ");
	}
	
	public void LoadingPnaelHide ()
	{
		juHuaLoadingPanel.gameObject.SetActive (false);
	}
}
