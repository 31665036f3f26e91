/*
 * On Start, moves the object to its parent's origin and plays a three-step scale tween. The scale
 * goes to scaleA over timeA with ease-out, then to scaleB over timeB and to scaleC over timeC with
 * ease-in, each step starting when the one before ends.
 */
using UnityEngine;
using Holoville.HOTween;

public class SizeChangeController : MonoBehaviour {

    public Vector3 startPositon; //起始位置
    
    public float timeA; //第一次放大晃动持续时间
    public float scaleA; //第一次放大晃动X坐标倍速

    public float timeB;
    public float scaleB;

    public float timeC;
    public float scaleC;
    
    // Use this for initialization
	void Start () {

        transform.localPosition = new Vector3();
        StartTweenThreeTimes(timeA,scaleA,timeB,scaleB,timeC,scaleC);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /**
   * 缩小-放大-然后在缩小的过程
   */
    private void StartTweenThreeTimes(float timeA,float scaleA,float timeB,float scaleB,float timeC,float scaleC)
    {

        // Loops(1) plays the sequence through once.
        Sequence sq = new Sequence(new SequenceParms()
                                    .Loops(1));
        sq.Append(HOTween.To(transform, timeA, "localScale", new Vector3(scaleA, scaleA, scaleA), true, EaseType.EaseOutCubic, 0f));
        
        sq.Append(HOTween.To(transform, timeB, "localScale", new Vector3(scaleB, scaleB, scaleB), true, EaseType.EaseInCubic, 0f));
        
        sq.Append(HOTween.To(transform, timeC, "localScale", new Vector3(scaleC, scaleC, scaleC), true, EaseType.EaseInCubic, 0f));


        sq.Play();
  }

}
