/*
 * Rotates a sibling object back and forth forever with a tween, while the attached label cycles
 * through one, two and three dots after "Loading".
 */
using Holoville.HOTween;
using UnityEngine;

public class LoadingLabel : MonoBehaviour
{
    int labelCount;

    UILabel label;

    GameObject moveObj;

    public Vector3 rotate;
    // Use this for initialization
    void Start()
    {
        label = transform.GetComponent<UILabel>();
        // This relies on a fixed hierarchy: the grandparent's second child is the object that gets
        // rotated.
        moveObj = transform.parent.parent.transform.GetChild(1).gameObject;
        HOTween.To(moveObj.transform, 1, new TweenParms()
                   .Prop("localEulerAngles", rotate, true)
                   .Loops(-1, LoopType.Yoyo)
                   .Ease(EaseType.EaseInOutBack));
    }

    // Update is called once per frame
    void Update()
    {
        // The text only changes on even frame counts, so each text stays for two frames and the
        // counter wraps 0, 1, 2, 0.
        if (Time.frameCount % 2 == 0)
        {
            if (labelCount == 0)
            {
                label.text = "Loading.";
            }
            else if (labelCount == 1)
            {
                label.text = "Loading..";
            }
            else if (labelCount == 2)
            {
                label.text = "Loading...";
            }
            labelCount = (labelCount + 1) % 3;
        }
    }
}
