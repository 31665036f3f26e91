using UnityEngine;


/**
 * 用于设置UI模型的渲染顺序
 */
public class SetOtherRenderQueue : MonoBehaviour 
{
	/**
	 * Usable value of the renderQueue property is between 2001 and 3000.
	 * 2001 is Background queue.
	 * 3000 is AlphaTest queue.
	 * 
	 * UI层的渲染队列为3000-4000, IOS UI渲染有问题, 这里设置默认值为3001, 可通过修改此SHADER的面板值来确定渲染顺序;
	 */
	private Material mMat;
	/// <summary>
	/// The default of 3001 is one above 3000. It can be changed in the inspector.
	/// </summary>
	public int renderQueue = 3001;
	
	void Start () 
	{
		// renderer.material gives this renderer its own material instance, so the shared material
		// keeps its queue.
		mMat = renderer.material;
		renderer.material.renderQueue = renderQueue;
		Debug.Log (renderer.material.renderQueue+"abccccc");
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
