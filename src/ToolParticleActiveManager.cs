/*
 * Shows pickup and power-up particle effects taken from the default object pool and placed under
 * this object's fifth child. One-shot effects go back to the pool after a fixed delay. The shield,
 * rush and magnet effects are held in fields, so each is spawned at most once until its Recycle
 * call returns it.
 */
using UnityEngine;

public class ToolParticleActiveManager : MonoBehaviour
{
	public GameObject touchSideObsticeleParicle;
	private GameObject shieldParticle, rushParticle, magnetParticle;

	/// <summary>
	/// Sets local position, rotation and scale so the effect sits unscaled at the parent's origin,
	/// whatever transform the pooled object had before.
	/// </summary>
	private GameObject Spawn(string name)
	{
		GameObject obj = ObjectPool.DefaultObjectPool.GetObjectFromPool(name);
		obj.transform.parent = transform.GetChild(4);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		return obj;
	}

	/// <summary>
	/// Clearing the field through ref lets the matching Create method spawn a fresh effect next
	/// time.
	/// </summary>
	private void Recycle(ref GameObject obj)
	{
		ObjectPool.DefaultObjectPool.returnObjectToPool(obj);
		obj = null;
	}

	public void CreateGetToolParticle()
	{
		ObjectPool.DefaultObjectPool.returnObjectToPoolWithDelay(Spawn("particles/chidaoju"), 0.5f);
	}

	public void CreateTouchSideObsticeleParicle()
	{
		touchSideObsticeleParicle = Spawn("particles/wudi_pengzhuangfankui");
		ObjectPool.DefaultObjectPool.returnObjectToPoolWithDelay(touchSideObsticeleParicle, 1f);
	}

	public void CreateShieldParticle()
	{
		if (shieldParticle == null)
			shieldParticle = Spawn("particles/hudun");
	}

	public void RecycleShieldParticle()
	{
		Recycle(ref shieldParticle);
	}

	public void CreateRushParticle()
	{
		if (rushParticle == null)
			rushParticle = Spawn("particles/chongci");
	}

	public void RecycleRushParticle()
	{
		Recycle(ref rushParticle);
	}

	public void CreateMagnetParticle()
	{
		if (magnetParticle == null)
			magnetParticle = Spawn("particles/citie");
	}

	public void RecycleMagnetParticle()
	{
		Recycle(ref magnetParticle);
	}
}
