/*
 * At Start, sets local x to half of 640 scaled by aspect / 0.5633803, minus 114. At an aspect of
 * 0.75 that width is 852, so x becomes 426 - 114 = 312; at the reference aspect x is kept.
 */
using UnityEngine;

public class FixScreenXproportionNew : MonoBehaviour {

	// Use this for initialization
	void Start () {

        float xChange = 114f ;
        float originScrWidth = 0.5633803f;
        float ratio = Screen.width * 1.0f / Screen.height;
        float scrWidth =640 * (ratio / originScrWidth);

        float x = transform.localPosition.x;
       
       
        if (ratio != originScrWidth)
        {
            x = scrWidth/2 - xChange;
        }
            transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }
}
