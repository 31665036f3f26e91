/*
 * Fades an alpha-cutoff material: setting alpha stores the value and sets _Cutoff to one minus it,
 * so alpha 1 gives cutoff 0.
 */
using UnityEngine;

public class IconCutOffBlendModifier : MonoBehaviour
{
	private float _alpha = 1f;

	public float alpha
	{
		get { return _alpha; }
		set
		{
			_alpha = value;
			renderer.material.SetFloat("_Cutoff", 1f - value);
		}
	}
}
