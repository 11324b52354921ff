using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineChildren : MonoBehaviour {
	
	/// This script combine meshes from children into root object.
	/// Attention: only compatible with simple objects (e.g. without normalmaps) and same material!
	
	public List<MeshFilter> meshFilters = new List<MeshFilter>();

	/// <summary>
	/// Vertices are baked using each source's world matrix, so this object's own transform is
	/// applied again on top of them.
	/// </summary>
	public void Combine()
	{
		CombineInstance[] combine = new CombineInstance[meshFilters.Count];
		for (int i = 0; i < meshFilters.Count; i++)
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			// Sources are hidden so the geometry is not drawn twice.
			meshFilters[i].gameObject.SetActive(false);
		}
		
		// A new mesh is made on every call, replacing any earlier combined result.
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.gameObject.SetActive(true);
	}
}
