/*
 * Shield pickup: when PlayerNoumenon enters and no death rush is running, it grants the shield and
 * hides itself.
 */
using UnityEngine;

public class ShieldStarter : MonoBehaviour
{
    public ShieldStarter()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "PlayerNoumenon")
        {
            if (Player.sharedPlayer().deathRushDuration >= 0)
                return;
            ShieldStaticBehavior();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Being static, it needs no pickup instance: it starts the shield, plays its sound and counts
    /// a collect stat.
    /// </summary>
    public static void ShieldStaticBehavior()
    {
        var player = Player.sharedPlayer();
        player.GetComponent<Shield>().OnShield();
        player.shieldAudio.Play();
        Player.sharedPlayer().GetComponent<InGameStats>().UpdateStats(TaskService.TARGET_TYPE_SHIELD_COLLECT, 1);
    }
}
