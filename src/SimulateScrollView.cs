/*
 * Runs a one-time guide step. After an upward swipe or a mouse click, it scrolls a scroll view on
 * a page found by name for a fixed time. It then advances the guide service and swaps itself for
 * its parent's first two children. The scroll view is looked up lazily in Update, so the named
 * page must exist when Start runs.
 */
using UnityEngine;

public class SimulateScrollView : MonoBehaviour {

    /// <summary>
    /// Length of the scroll in seconds. Each frame moves 426 * deltaTime / 1.3, so the full run
    /// covers close to 426 units.
    /// </summary>
    const float targetTime = 1.3f;

    private Vector2 fingerStartPos; //滑动的起点
    private bool isOver = false;     //该步教是否已经结束

    private UIScrollView scrollView;
    private GameObject eventDetail;

    private bool isTween = false;
    private float tweenTime = 0f;

    private float duration = 0f;

	void Start () {

        eventDetail = GameObject.Find("EventDetailPage_ok_really");
    }

    void Update()
    {
        // Set once the scroll ends, so the step runs at most once.
        if (isOver == true)
            return;

        if (scrollView == null)
        {
            scrollView = eventDetail.transform.GetChild(0).GetChild(0).GetComponent<UIScrollView>();
        }

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            switch (touch.phase)
            {
                case TouchPhase.Began:

                    fingerStartPos = touch.position;
                    break;

                case TouchPhase.Moved:

                    break;

                case TouchPhase.Canceled:

                    break;

                case TouchPhase.Ended:

                    // An upward swipe of 30 pixels or more starts the scroll and hides child 0; a
                    // shorter one does nothing.
                    if (touch.position.y - fingerStartPos.y >= 30f)
                    {
                        isTween = true;

                        transform.GetChild(0).gameObject.SetActive(false);
                        
                    }
                    break;
            }
        }

        // A touch also reports a mouse press, so the click counts only when no finger is down.
        if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
        {
            isTween = true;
        }

        if (isTween == true)
        {
            duration += Time.deltaTime;

            if (duration < targetTime)
            {
                scrollView.MoveRelative(new Vector3(0, 426 * Time.deltaTime / targetTime,0));
            }
            else
            {
                // The frame that crosses targetTime moves nothing, so the total stays a little
                // under 426.
                isTween = false;
                isOver = true;

                duration = 0;

                ToNextMission();
            }
        }

    }

    private void ToNextMission()
    {
        //步教数+1
        ServiceFactory.SharedFactory.GetGuideService().SetGuideStepToNext();

        // An index of -1 is treated as no further guide step, so no finger animation is started.
        if (ServiceFactory.SharedFactory.GetGuideService().GetGuideIndex() != -1)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_START_MOVE_FINGER);//开始手指移动动画
        }

        transform.parent.GetChild(0).gameObject.SetActive(true);
        transform.parent.GetChild(1).gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
