using UnityEngine;

public class UIReturnToMenu : MonoBehaviour {
  
  // Use this for initialization
  void  Start () {
  }
  
  // Update is called once per frame
  void  Update () {
  }
  
  /// <summary>
  /// Loads the "UIMarket" scene directly.
  /// </summary>
  void OnClick()
  {
    Application.LoadLevel("UIMarket");
  }
  
}
