/*
 * Multiplies the x scale once, at Start, by the current aspect (width / height) over 0.5625. At
 * 768 x 1024 the aspect is 0.75, so a scale of 1 becomes about 1.33.
 */
using UnityEngine;

public class FixScreenSProportion : MonoBehaviour {



	// Use this for initialization
	void Start () {
        float scrWidth = Screen.width * 1.0f / Screen.height;
        float originScrWidth = 0.5625f;
        if (scrWidth != originScrWidth) {
            float x = transform.localScale.x;
            float fixScal = scrWidth / originScrWidth * x*1;
  
            transform.localScale = new Vector3(fixScal, transform.localScale.y, transform.localScale.z);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
