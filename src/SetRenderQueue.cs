using UnityEngine;


/**
 * 用于设置UI模型的渲染顺序
 */
public class SetRenderQueue : MonoBehaviour
{
	/**
	 * Usable value of the renderQueue property is between 2001 and 3000.
	 * 2001 is Background queue.
	 * 3000 is AlphaTest queue.
	 */
	private Material mMat;
	public int renderQueue = 3001;
	
	void Start () {
		Renderer myRenderer = renderer;
		// Falls back to the ParticleSystem's renderer when there is no plain renderer. Without
		// either, nothing changes.
		if(myRenderer == null)
		{
			ParticleSystem pSystem = this.GetComponent<ParticleSystem>();
			if(pSystem != null)
			{
				myRenderer = pSystem.renderer;
			}
		}
		
		if(myRenderer != null)
		{		
			// Copies the shared material so the queue change affects only this renderer. The copy
			// is destroyed in OnDestroy.
			mMat = new Material(myRenderer.sharedMaterial);
			mMat.renderQueue = renderQueue;
			myRenderer.material = mMat;
		}
	}
	
	// 删除创建出来的材质对象
	void OnDestroy()
	{
		if(mMat != null)
		{
			Destroy(mMat);
		}
	}
}
