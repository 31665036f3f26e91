/*
 * Plays the object's animation at most once between Reset calls; later ShowDomino calls return at
 * once until Reset clears the flag.
 */
using UnityEngine;

public class DominoRoad : MonoBehaviour
{
	bool shown;

	public void Reset()
	{
		shown = false;
	}

	public void ShowDomino()
	{
		if (shown)
			return;
		shown = true;
		Animation animation = GetComponent<Animation>();
		if (animation != null)
			animation.Play();
	}
}
