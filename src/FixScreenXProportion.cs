/*
 * Multiplies local x once, at Start, by the current aspect over 0.5633803. At an aspect of 0.75,
 * an x of 100 becomes about 133.1, stretching its distance from the parent's origin.
 */
using UnityEngine;

public class FixScreenXProportion : MonoBehaviour {



	// Use this for initialization
	void Start () {
        float scrWidth = Screen.width * 1.0f / Screen.height;
        float originScrWidth = 0.5633803f;

        if (scrWidth != originScrWidth) {
            float x = transform.localPosition.x;

            float fixScal = scrWidth / originScrWidth * x*1;
  
            transform.localPosition = new Vector3(fixScal, transform.localPosition.y, transform.localPosition.z);
        }


	}
	
	// Update is called once per frame
	void Update () {

	}



   
}
