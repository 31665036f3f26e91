/*
 * Swaps the texture of one material on this renderer for the expression notifications registered
 * in Awake. Blink notifications start a coroutine that sets the 'biaoqing_xiao_' texture and then
 * restores 'biaoqing_pingchang_' after a delay, while die, happy and normal set one texture at
 * once.
 */
using UnityEngine;
using System.Collections;

public class FacialExpression : MonoBehaviour {
	
	/// <summary>
	/// Appended to each resource path, so a texture must exist as
	/// expression/&lt;prefix&gt;&lt;characterId&gt;.
	/// </summary>
	public int characterId;
	/// <summary>
	/// Index into renderer.materials of the material whose mainTexture is replaced.
	/// </summary>
	public int expressionIdx;

	void Awake () {
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_EXPRESSION_BLINK);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_EXPRESSION_DIE);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_EXPRESSION_HAPPY);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_EXPRESSION_NORMAL);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.UI_ON_EXPRESSION_BLINK);
	}

	void Start () {
	}

	void Update () {
	
	}

	void OnExpressionBlink () {
		StartCoroutine(Blink());
	}
	

	void UIOnExpressionBlink () {
		StartCoroutine(UIBlink());
	}

	IEnumerator UIBlink () {
		// Random.Range(1, 3) on ints returns 1 or 2, so this waits 1.1 or 2.1 seconds.
		yield return new WaitForSeconds(Random.Range(1, 3) + 0.1f);
		renderer.materials[expressionIdx].mainTexture = (Texture) Resources.Load("expression/biaoqing_xiao_" + characterId);
		StartCoroutine(UIRecoverExpression());
	}

	IEnumerator UIRecoverExpression () {
		// Same int range, so the changed face holds for 5 or 6 seconds.
		yield return new WaitForSeconds(Random.Range(1, 3) + 4);
		renderer.materials[expressionIdx].mainTexture = (Texture) Resources.Load("expression/biaoqing_pingchang_" + characterId);
	}

	IEnumerator Blink () {
		yield return new WaitForSeconds(0.1f);
		
		// Checked after the delay, so a death during the wait keeps whatever face the death set.
		if (!Player.sharedPlayer().inDieAnimation) {
			renderer.materials[expressionIdx].mainTexture = (Texture) Resources.Load("expression/biaoqing_xiao_" + characterId);
			StartCoroutine(RecoverExpression());
		}
	}
	
	IEnumerator RecoverExpression () {
		// Checked again after the one-second hold for the same reason; the UI chain has no such
		// check.
		yield return new WaitForSeconds(1);
		
		if (!Player.sharedPlayer().inDieAnimation) {
			renderer.materials[expressionIdx].mainTexture = (Texture) Resources.Load("expression/biaoqing_pingchang_" + characterId);
		}
	}
	
	void OnExpressionDie () {
		renderer.materials[expressionIdx].mainTexture = (Texture) Resources.Load("expression/biaoqing_ku_" + characterId);
	}
	
	public void OnExpressionHappy () {
		renderer.materials[expressionIdx].mainTexture = (Texture) Resources.Load("expression/biaoqing_xiao_" + characterId);
	}
	
	void OnExpressionNormal () {
		renderer.materials[expressionIdx].mainTexture = (Texture) Resources.Load("expression/biaoqing_pingchang_" + characterId);
	}
}
