/*
 * Keeps the third child as an effect object; Reset hides it and PlayEffect shows it.
 */
using UnityEngine;

public class RockFall : MonoBehaviour
{
    private GameObject effect;

    private void Awake()
    {
        effect = transform.GetChild(2).gameObject;
    }

    void Update()
    {
    }
	
	public void Reset()
	{
		effect.SetActive(false);
	}

    public void PlayEffect()
    {
        effect.SetActive(true);
    }
}
