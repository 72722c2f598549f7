// Stand-in for the Vectrosity plug-in: a VectorLine drawn by Vector.DrawLine3D becomes the
// object "Vector <name>", a mesh holding the line's points.
using UnityEngine;

public class VectorLine
{
	public string name;
	public Vector3[] points;
	public Material material;
	public float width;
	public GameObject vectorObject;

	public VectorLine(string name, Vector3[] points, Material material, float width)
	{
		this.name = name;
		this.points = points;
		this.material = material;
		this.width = width;
	}
}

public static class Vector
{
	public static void DrawLine3D(VectorLine line)
	{
		if (line.vectorObject == null)
		{
			line.vectorObject = new GameObject("Vector " + line.name);
			line.vectorObject.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			line.vectorObject.AddComponent<MeshRenderer>().sharedMaterial = line.material;
		}
		line.vectorObject.GetComponent<MeshFilter>().sharedMesh.vertices = line.points;
	}
}
