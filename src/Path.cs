/*
 * A road segment that gives out path points taken from its mesh, and returns its parent to the
 * pool on removal notifications. Awake recalculates the normals, copies the vertices and normals,
 * and sets the path length to half the vertex count. GetPathElement turns a path index into a
 * world point taken from chosen vertices and caches it. CorrectPath clears that cache. The three
 * handlers pool the parent: on plain removal only when the parent is "road-seaaaa", and on the
 * split removals only when isLeft or isRight is set.
 */
using UnityEngine;
using System.Collections.Generic;

// path
public class Path : MonoBehaviour
{
	public bool isLeft;
	public bool isRight;
	public Mesh mesh;
	public Vector3[] vertices;
	private Vector3[] normals;
	public int height;

	public bool freezeLeftRight;

	public float roadWidthFactor = 1.0f;

	int pathLength = -1;
	public float roadLength = 116f;
	private IDictionary<int, Vector3> pathDict = new Dictionary<int, Vector3>();

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_REMOVE_ROAD);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_REMOVE_ROAD_SPLIT_LEFT);
		NotificationCenter.DefaultCenter.AddObserver(this, NotificationConstant.INGAME_ON_REMOVE_ROAD_SPLIT_RIGHT);
		
		mesh = GetComponent<MeshFilter>().sharedMesh;
		// The normals are recalculated on the shared mesh, which every object using that mesh
		// sees.
		mesh.RecalculateNormals();
		vertices = mesh.vertices;
		normals = mesh.normals;

		// The path length is half the vertex count, so one path point comes from each pair of
		// vertices.
		pathLength = vertices.Length / 2;

		CorrectPath();
	}

	public int GetPathLength(){
		return pathLength;
	}

	public Vector3 GetPathElement(int idx){
		if(pathDict.ContainsKey(idx)){
			return pathDict[idx];
		}else{
			Vector3 returnV;
			// Indexes 0 to 2 map to vertices 3, 1 and 4. Any other index uses vertex idx·2, so
			// index 5 uses vertex 10.
			if(idx == 0){
				returnV = vertices[3];
			}else if(idx == 1){
				returnV = vertices[1];
			}else if(idx == 2){
				returnV = vertices[4];
			}else{
				returnV = vertices[idx * 2];
			}	
			// Points are cached in world space using the transform at the first request. If the
			// segment moves, CorrectPath must clear the cache.
			returnV = transform.TransformPoint(returnV);
			pathDict[idx] = returnV;
			return returnV;
		}
	}

	public Vector3 GetNormalElement(int idx){
		// Normals are indexed by vertex, not by path index, and are changed to world space on
		// every call.
		return transform.TransformDirection(normals[idx]).normalized;
	}

	public virtual void CorrectPath(){
		pathDict.Clear();
	}
	
	private void Start()
	{
		
	}
	
	private void Update()
	{
	}
	
	private void OnRemoveRoad()
	{
		if(transform.parent.name.Equals("road-seaaaa"))
		{
			ObjectPool.DefaultObjectPool.returnObjectToPool(transform.parent.gameObject);
		}
	}
	
	private void OnRemoveRoadSplitLeft()
	{
		if(isLeft)
		{
			ObjectPool.DefaultObjectPool.returnObjectToPool(transform.parent.gameObject);
		}
	}
	
	private void OnRemoveRoadSplitRight()
	{
		if(isRight)
		{
			ObjectPool.DefaultObjectPool.returnObjectToPool(transform.parent.gameObject);
		}
	}
}
