/*
 * Debug aid that reads the normals and vertices of the first MeshFilter in this object or its
 * children, or else of its own SkinnedMeshRenderer's shared mesh. Each frame it draws them as
 * short rays when showNormals is set, and logs vertex and triangle counts.
 */
using UnityEngine;

public class ShowNormals : MonoBehaviour {
	
	private Vector3[] normals;
	private Vector3[] vertices;
	public Color color;
	public bool showNormals;
	
	private MeshFilter meshFilter;
	private SkinnedMeshRenderer skinnedMeshRenderer;
	
	void Start () {
		meshFilter = GetComponentInChildren<MeshFilter>();
		if (meshFilter != null) {
			// Arrays are read once, so later changes to the mesh are not reflected.
			normals = meshFilter.sharedMesh.normals;
			vertices = meshFilter.sharedMesh.vertices;
		} else {
			skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
			if (skinnedMeshRenderer != null) {
				normals = skinnedMeshRenderer.sharedMesh.normals;
				vertices = skinnedMeshRenderer.sharedMesh.vertices;
			}
		}
	}
	
	void OnDrawGizmos() {
	}
	
	void Update () {
		if (showNormals && normals != null && vertices != null && normals.Length==vertices.Length) {
			for (int vertIndex = 0; vertIndex<vertices.Length; ++vertIndex) {
				Transform trans = (meshFilter!=null) ? meshFilter.transform : skinnedMeshRenderer.transform;
				// Each ray starts at the vertex in world space and points along its normal, 0.01
				// long for a unit normal.
				Debug.DrawRay(trans.TransformPoint(vertices[vertIndex]), trans.TransformDirection(normals[vertIndex])*0.01f, color);
			}
		}
		
		Mesh mesh = (meshFilter!=null) ? meshFilter.sharedMesh : skinnedMeshRenderer.sharedMesh;
		Debug.Log(name + " n Vertices: " + mesh.vertexCount + "     n Tris: " + mesh.triangles.Length/3);
	}
}
