/*
 * Animates a pooled group of wave children that repeatedly push forward and drift back. Reset runs
 * when the object is reused and randomises each child's scale, offsets and start position. Update
 * then runs cycles of moveTimeForward + moveTimeBackward seconds. Each cycle starts with goForward
 * and eases every child from its start to its end position.
 */
using UnityEngine;
using Holoville.HOTween;

public class WaveQuadMovement : PoolObjectBehavior {

    public float scale = 2;
    public float scaleTime = 0.5f;
    public float moveTimeForward = 2;
    public float moveTimeBackward = 2;
    public float scaleRandomness = 0;
    public float left = 0;
    public float right = 0;
    public float leftRightRandomness = 0;
    public float zRandomness = 0;
    public float waveGroupLength = 16; //一组波浪波纹的长度
    public float WaveXPositionRandomness = 0; //波浪波纹x轴随机偏移量
    public float forward = 10; //向前偏移
    public float backward = 5; //向后偏移
    /// <summary>
    /// Upper bound of the Random.Range(1, randomParticle) draw in Reset. The integer overload
    /// excludes it, so 5 gives values 1 to 4 and child 3 is shown one time in four.
    /// </summary>
    private int randomParticle = 5;

    //波浪动画随机左右偏移值(左负右正)
    private float[] leftRightRandomArray;
    //波浪动画随机Z值偏移(向前减,向后增)
    private float[] zRandomArray;
    //波浪动画组随机缩放
    private float[] scaleRandomArray;
    //波浪动画组每个动画节点的开始位置集合
    private Vector3[] startPositions;
    //波浪动画组每个动画节点的结束位置集合
    private Vector3[] endPositions;

    /// <summary>
    /// duration is the time into the current cycle, -1 before the first one. tweenDuration is the
    /// time into the current move and is negative while waiting.
    /// </summary>
    private bool isForwarding;
    private float duration;
    private float tweenDuration = -1;
    private bool alive;

    private bool scaleReverse = false;
    private float scaleDuration = 0;

    /// <summary>
    /// Applies HOTween's quadratic ease-in-out per axis with duration 1, so t is a 0..1 fraction, b
    /// the start and c the change.
    /// </summary>
    private Vector3 easeInOutSine(float t, Vector3 b, Vector3 c)
    {
        return new Vector3(Quad.EaseInOut(t, b.x, c.x, 1), Quad.EaseInOut(t, b.y, c.y, 1), Quad.EaseInOut(t, b.z, c.z, 1));
    }

    void Awake()
    {
    }

    void Update()
    {
        if (alive)
        {
            // A cycle begins on the first frame after Reset and whenever duration passes a full
            // cycle. Subtracting the cycle keeps the leftover: with 2 + 2 s, a duration of 4.03
            // becomes 0.03, so timing does not drift.
            if (duration == -1 || duration > moveTimeForward + moveTimeBackward)
            {
                if (duration == -1)
                {
                    duration = 0;
                }
                else
                {
                    duration -= (moveTimeForward + moveTimeBackward);
                }

                goForward();
            }

            duration += Player.dt;
            tweenDuration += Player.dt;

            if (tweenDuration >= 0)
            {
                if (isForwarding)
                {
                    float t = tweenDuration / moveTimeForward;
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        transform.GetChild(i).localPosition = easeInOutSine(t, startPositions[i], endPositions[i] - startPositions[i]);
                    }


                    // The backward move starts from the reached positions. Its zRandomArray term
                    // cancels the forward one, so with the defaults each cycle nets forward -
                    // backward = 5 units on z and right - left on x.
                    if (t >= 1)
                    {
                        isForwarding = false;
                        tweenDuration = 0;
                        for (int i = 0; i < transform.childCount; i++)
                        {
                            startPositions[i] = endPositions[i];
                            endPositions[i] = new Vector3(startPositions[i].x - (left + leftRightRandomArray[i]), startPositions[i].y, startPositions[i].z - (backward + zRandomArray[i]));
                        }
                    }
                }
                else
                {
                    float t = tweenDuration / moveTimeBackward;
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        transform.GetChild(i).localPosition = easeInOutSine(t, startPositions[i], endPositions[i] - startPositions[i]);
                    }
                    if (t >= 1)
                    {
                        tweenDuration = -1;
                    }
                }
            }
        }
    }

    public override void Reset(Transform bornTransform, Transform localTransform)
    {
        alive = true;
        duration = -1;
        tweenDuration = -1;
        isForwarding = false;

        // The arrays are allocated once per pooled object with room for four children, and child 3
        // is addressed directly, so the group needs exactly four children.
        if (leftRightRandomArray == null)
        {
            int count = 4;
            leftRightRandomArray = new float[count];
            zRandomArray = new float[count];
            scaleRandomArray = new float[count];
            startPositions = new Vector3[count];
            endPositions = new Vector3[count];
        }

        //初始动画随机值
        for (int i = 0; i < transform.childCount; i++)
        {
            scaleRandomArray[i] = Random.Range(0, scaleRandomness);
            transform.GetChild(i).gameObject.transform.localScale = new Vector3(1 + scaleRandomArray[i], 1 + scaleRandomArray[i], 1 + scaleRandomArray[i]);
            leftRightRandomArray[i] = Random.Range(0, leftRightRandomness);
            zRandomArray[i] = Random.Range(0, zRandomness);
            //随机z方向值
            float randomZ = Random.Range(0, waveGroupLength);
            ////随机X方向值
            float randomX = Random.Range(0f, WaveXPositionRandomness) - (WaveXPositionRandomness / 2f);
            // randomX is centred on zero, so a randomness of 4 gives -2 to 2. z is replaced
            // outright by a random point within waveGroupLength.
            transform.GetChild(i).localPosition = new Vector3(transform.GetChild(i).localPosition.x + randomX, transform.GetChild(i).localPosition.y, randomZ);
        }

        int randomX1 = Random.Range(1, randomParticle);
        if (randomX1 == 1)
        {
            transform.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    //向前
    public void goForward()
    {
        // Starts from where each child is now, so each cycle builds on the positions left by the
        // previous one.
        tweenDuration = 0;
        isForwarding = true;
        for (int i = 0; i < transform.childCount; i++)
        {
            Vector3 currentPos = transform.GetChild(i).transform.localPosition;
            startPositions[i] = currentPos;
            endPositions[i] = new Vector3(currentPos.x + right + leftRightRandomArray[i], currentPos.y, currentPos.z + forward + zRandomArray[i]);
        }
    }

}
