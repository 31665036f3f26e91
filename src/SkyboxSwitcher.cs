/*
 * Shows one of its first three children as the skybox: child 0 for tunnel, child 1 for normal and
 * child 2 for TaiKong. Each Show method activates one child and hides the other two.
 */
using UnityEngine;

public class SkyboxSwitcher : MonoBehaviour
{
    void Awake()
    {
        // Registering in Awake means the observer is listening before any Start method runs.
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SHOW_NORMAL_SKYBOX);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SHOW_TUNNEL_SKYBOX);
        NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_SHOW_TAIKONG_SKYBOX);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    private void ShowNormalSkybox()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(2).gameObject.SetActive(false);
    }

    private void ShowTunnelSkybox()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
    }

    private void ShowTaiKongSkyBox()
    {
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(true);
    }
}
