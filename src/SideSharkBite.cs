/*
 * Plays a shark bite once the second child's local x comes within biteAtDistance of targetX. After
 * 0.2 s it plays the bite sound and places a pooled bite particle beside the shark, mirrored when
 * x is positive. Awake starts an endless bob on the child's first child. SideMover.Reset clears
 * biteStarted, so the bite can fire again.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class SideSharkBite : MonoBehaviour
{
    public float biteAtDistance = 3f;
    public float targetX;

    private Animator animator;
    public bool biteStarted;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        // Loops of -1 make the yoyo endless: the child rises 0.08 relative to its position and
        // back, each leg lasting 0.75 s.
        HOTween.To(transform.GetChild(1).GetChild(0).transform, 0.75f, new TweenParms()
            .Prop("localPosition", new Vector3(0, 0.08f, 0),true)
            .Loops(-1, LoopType.Yoyo));
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // With targetX 0 and biteAtDistance 3, the bite fires once x lies strictly between -3 and
        // 3, and only once per reset.
        if (!biteStarted && Mathf.Abs(transform.GetChild(1).localPosition.x - targetX) < biteAtDistance)
        {
            animator.Play("bite");
            biteStarted = true;

            StartCoroutine(showEffect());
        }
    }

    IEnumerator showEffect()
    {
        yield return new WaitForSeconds(0.2f);

        Player.sharedPlayer().sharkBiteAudio.Play();

        var effect = ObjectPool.DefaultObjectPool.GetObjectFromPool("particles/sharkBite");

        // The pooled particle is reset so that it plays from the start.
        ParticleHelper.ResetAllParticles(effect);

        effect.transform.parent = transform.GetChild(1);
        effect.transform.localPosition = new Vector3(-0.62f, -0.087f, -0.312f);
        effect.transform.localEulerAngles = new Vector3(0, -180, -16);
        effect.transform.localScale = new Vector3(0.058f, 0.075f, 0.199f);

        // On the positive-x side, the effect is mirrored by negating its x scale and gets its own
        // position and rotation.
        if (transform.GetChild(1).transform.localPosition.x > 0)
        {
            effect.transform.localScale = new Vector3(-0.058f, 0.075f, 0.199f);
            effect.transform.localPosition = new Vector3(-0.572f, -0.09f, 0.25f);
            effect.transform.localEulerAngles = new Vector3(0, 0, 18.33f);
        }

        // The particle goes back to the pool after 1 s.
        ObjectPool.DefaultObjectPool.returnObjectToPoolWithDelay(effect, 1f);
    }
}
