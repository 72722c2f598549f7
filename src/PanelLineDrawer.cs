/*
 * Builds one vector line with a horizontal segment for each entry of linesRelYPos, placed that
 * fraction of tabHeight below the object, plus one vertical segment. It then moves the generated
 * object to the gui layer under this transform and removes this component. The work sits in a
 * public lowercase start that Unity does not call by name, so another script must invoke it.
 */
using UnityEngine;

public class PanelLineDrawer : MonoBehaviour 
{	
	private VectorLine line;

	public float horizLineLength;
	public float tabHeight;
	public float[] linesRelYPos;

	public Material tabLinesMaterial;
	public float tabLinesWidth;

	public float vertLineXRelPos;


	public void start()
	{

		// Two points per segment: one pair per y entry, and the last pair for the vertical.
		Vector3[] verticesAndControlPoints = new Vector3[2*(linesRelYPos.Length+1)];
		for(var i=0;i<linesRelYPos.Length;i++)
		{
			verticesAndControlPoints[2*i] = new Vector3(transform.position.x - horizLineLength/2,transform.position.y - tabHeight*linesRelYPos[i],transform.position.z); 
			verticesAndControlPoints[2*i+1] = new Vector3(transform.position.x + horizLineLength/2,transform.position.y - tabHeight*linesRelYPos[i],transform.position.z);
		}


		// The vertical runs from the first line's height down to 0.95 tabHeight, offset
		// vertLineXRelPos half-widths in x; linesRelYPos must not be empty.
		verticesAndControlPoints[2*linesRelYPos.Length] =    new Vector3(transform.position.x + vertLineXRelPos*horizLineLength/2,transform.position.y - tabHeight*linesRelYPos[0],transform.position.z);
		verticesAndControlPoints[2*linesRelYPos.Length+1] =  new Vector3(transform.position.x + vertLineXRelPos*horizLineLength/2,transform.position.y - tabHeight*0.95f,transform.position.z);
		
		line = new VectorLine("tabLines", verticesAndControlPoints, tabLinesMaterial, tabLinesWidth);
		
		Vector.DrawLine3D(line);
		
		// The line's game object is found by name, so it must be unique in the scene.
		GameObject lineGo = GameObject.Find("Vector tabLines");
		lineGo.layer = LayerMask.NameToLayer("gui");
		lineGo.transform.parent = transform;

		Destroy(this);
	}
	// Update is called once per frame
	void Update () 
	{
	}
}
