/*
 * Keeps a static stack of navigation states with home at the bottom, and turns page show and hide
 * requests into per-page notifications. Awake seeds the stack with a HOME_PAGE entry, and Start
 * registers for the page show and hide notifications. Showing a page posts a hide for the current
 * top and a show for the new step, then pushes it. Hiding posts a hide for the top and a show for
 * the entry below, then pops it. Page notification names are a prefix plus the step's enum name,
 * so listeners must build the same string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NavigationController : MonoBehaviour
{
    public static string CURRENT_NAVIGATION_KEY = "CURRENT_NAVIGATION_KEY";
    public static string UI_NAVIGATION_SHOW = "UiNavigationShow";
    public static string UI_NAVIGATION_HIDE = "UiNavigationHide";

    //当前导航状态列表
    public static IList<NavigationStatus> navigationStepList;

    //开始导航状态
    public NavigationStatus startNavigation;


    // Use this for initialization
    void Awake()
    {
        // The list is static, so each Awake replaces the stack that GetCurrentNavigationStatus
        // reads.
        navigationStepList = new List<NavigationStatus>();
        startNavigation = new NavigationStatus();
        startNavigation.navigationStep = NavigationStep.HOME_PAGE;
        navigationStepList.Add(startNavigation);
    }

    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_NAVIGATION_PAGE_SHOW);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_NAVIGATION_PAGE_HIDE);
    }

    private void NavigationPageShow(Notification notif)
    {
        NavigationStatus rigthNavigationStatus = new NavigationStatus();
        // The step is read from the notification data under CURRENT_NAVIGATION_KEY, and the whole
        // data is kept so the page can be shown again with it when a later page is hidden.
        rigthNavigationStatus.navigationStep = (NavigationStep)notif.data[CURRENT_NAVIGATION_KEY];
        rigthNavigationStatus.data = notif.data;

        //当前导航列表大于一个页面,发送页面隐藏通知
        if (navigationStepList.Count > 1)
        {
            NavigationStatus compareNavigation = navigationStepList[navigationStepList.Count - 1];
            NotificationCenter.DefaultCenter.PostNotification(this, UI_NAVIGATION_HIDE + compareNavigation.navigationStep.ToString());

            // Going from one market page straight to another replaces the top entry instead of
            // stacking on it. For example, home, coin market, then diamond market gives a stack of
            // home and diamond market, so going back returns to home.
            if (rigthNavigationStatus.navigationStep == NavigationStep.COIN_MARKET
                || rigthNavigationStatus.navigationStep == NavigationStep.DIAMOND_MARKET
                || rigthNavigationStatus.navigationStep == NavigationStep.STAMINA_MARKET)
            {
                if (compareNavigation.navigationStep == NavigationStep.COIN_MARKET
                    || compareNavigation.navigationStep == NavigationStep.DIAMOND_MARKET
                    || compareNavigation.navigationStep == NavigationStep.STAMINA_MARKET)
                {
                    navigationStepList.Remove(navigationStepList[navigationStepList.Count - 1]);
                }
            }
        }
        else
        {
            // With only home on the stack there is no page to hide, so the home view is told to
            // close instead.
            NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_HOME_ACTIVE_CLOSE);
        }

        NotificationCenter.DefaultCenter.PostNotification(this, UI_NAVIGATION_SHOW + rigthNavigationStatus.navigationStep.ToString(), rigthNavigationStatus.data);
        navigationStepList.Add(rigthNavigationStatus);
    }

    /// <summary>
    /// Pops the top page and re-shows the one below with its saved data, or shows home when only
    /// home would remain. Home itself stays at the bottom of the stack.
    /// </summary>
    private void NavigationPageHide()
    {
        NavigationStatus compareNavigation = navigationStepList[navigationStepList.Count - 1];
        NotificationCenter.DefaultCenter.PostNotification(this, UI_NAVIGATION_HIDE + compareNavigation.navigationStep.ToString());
        if (navigationStepList.Count > 2)
        {
            NavigationStatus rigthNavigationStatus = navigationStepList[navigationStepList.Count - 2];
            NotificationCenter.DefaultCenter.PostNotification(this, UI_NAVIGATION_SHOW + rigthNavigationStatus.navigationStep.ToString(), rigthNavigationStatus.data);
        }
        else
        {
            NotificationCenter.DefaultCenter.PostNotification(this, NotificationConstant.UI_HOME_ACTIVE_SHOW);
        }

        // This guard keeps home from being popped when a hide arrives with only home left.
        if (navigationStepList.Count > 1)
            navigationStepList.RemoveAt(navigationStepList.Count - 1);
    }

    //获取当前导航状态
    public static NavigationStatus GetCurrentNavigationStatus()
    {
        // This reads the top of the stack. It throws if the list is empty, and the list is null
        // until some Awake has run.
        return navigationStepList[navigationStepList.Count - 1];
    }


    void Update()
    {

    }
}
