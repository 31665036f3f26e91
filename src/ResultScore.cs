/*
 * Counts the result label up from zero to the player's final score, in steps sized to take about
 * four seconds at thirty frames a second.
 */
using UnityEngine;

public class ResultScore : MonoBehaviour {

    private float velocityScore;

    private Player playerScript;
    public UILabel label;

    private int total;
    private int score;
    private float dt;
    private float calculateTime =4;
    private int multiple = 7;

    void Start() {
        playerScript = Player.sharedPlayer();

        label = gameObject.GetComponent<UILabel>();

        score = (int)playerScript.score;
        total = 0;
        dt = 1f / 30f;
        // Per-frame step = score / 4 / 30. A score of 1200 gives 10 a frame, so 120 frames.
        velocityScore = score * 1f / calculateTime * 1f * dt;

        Debug.Log(score + "   " + velocityScore + "   " + calculateTime);

    }
    void Update() {
        if (total < score) {
            // A step below 1 truncates to 0, so Max keeps the count moving. A score of 60 gives
            // 0.5, so it rises by 1 each frame. The next check clamps the overshoot.
            total += Mathf.Max(1, (int)velocityScore);
            if (total > score) {
                total = score;
            }
        }
        label.text = "得分:" + total;
    }


}
