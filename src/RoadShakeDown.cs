/*
 * Once the shared player comes within effectDistance of the second child, shakes that child's
 * first child sideways and shows the third child as an effect for 3.6 seconds. Reset rearms it.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class RoadShakeDown : MonoBehaviour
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
        // Re-shows the second child, so a pooled road that was hidden is visible again.
        transform.GetChild(1).gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Player.sharedPlayer() != null && !effectStarted && Vector3.Distance(transform.GetChild(1).transform.position, Player.sharedPlayer().transform.position) <= effectDistance)
        {
            Debug.Log("effect!!!!");
            // Sixty yoyo loops of 0.08 s, each shifting 0.015 left relative to the current
            // position and back, shake for about 4.8 s, longer than the 3.6 s effect.
            HOTween.To(transform.GetChild(1).GetChild(0).transform, 0.08f, new TweenParms()
                .Prop("localPosition", new Vector3(-0.015f, 0, 0),true)
                .Loops(60, LoopType.Yoyo)
                .Ease(EaseType.Linear));

            // The flag keeps the trigger to one time per Reset.
            effectStarted = true;
            effect.SetActive(true);
            StartCoroutine(hideEffect());
        }
    }

    IEnumerator hideEffect()
    {
        yield return new WaitForSeconds(3.6f);
        effect.SetActive(false);
    }
}
