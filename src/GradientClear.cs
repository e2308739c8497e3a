/*
 * Builds a vertex-coloured plane just inside the camera's far clip plane so a gradient fills the
 * background. ConstructGradientMesh sizes the plane from the field of view and aspect, adds one
 * row of two vertices per gradient colour key from bottom to top, and joins consecutive rows into
 * quads. The plane is parented to the camera and put on the configured layer.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class GradientClear : MonoBehaviour 
{
	public int 		layer;
	public Gradient gradient;
	
	public float	planePadding = 1.0f;

	public void ConstructGradientMesh()
	{
		GameObject gradientPlaneObject = new GameObject("GradientPlane");
		gradientPlaneObject.transform.SetParent(transform);

		List<Vector3> verts 	= new List<Vector3>();
		List<Color> colors 		= new List<Color>();
		List<int> tris 			= new List<int>();
		
		Camera cam 	= GetComponent<Camera>();
		float far  	= cam.farClipPlane - 1.0f;
		// Frustum height at that distance is 2·far·tan(fov/2); for example, far 99 and fov 60°
		// give about 114.3.
		float height = 2.0f * far * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float width = height * cam.aspect;
		
		Vector3 lowerLeft  = new Vector3(-width * 0.5f - planePadding, -height * 0.5f - planePadding, far);
		Vector3 upperRight = new Vector3(width * 0.5f + planePadding, height * 0.5f + planePadding, far);
		// Index of the previous row's left vertex; quad i uses that row's vertices vct, vct+1 and
		// the new row's vct+2, vct+3.
		int vct = 0;
		
		for(int i = 0; i < gradient.colorKeys.Length; i++)
		{
			verts.Add(new Vector3(lowerLeft.x, Mathf.Lerp(lowerLeft.y, upperRight.y, gradient.colorKeys[i].time), far));
			verts.Add(new Vector3(upperRight.x, Mathf.Lerp(lowerLeft.y, upperRight.y, gradient.colorKeys[i].time), far));
			
			colors.Add(gradient.colorKeys[i].color);
			colors.Add(gradient.colorKeys[i].color);
			
			// The first key only adds a row, so N keys make N-1 quads and a single key makes no
			// triangles.
			if(i != 0)
			{
				tris.Add(vct + 0);
				tris.Add(vct + 2);
				tris.Add(vct + 1);
				tris.Add(vct + 2);
				tris.Add(vct + 3);
				tris.Add(vct + 1);
				
				vct += 2;
			}
		}
		
		Mesh mesh = new Mesh();
		mesh.vertices 	= verts.ToArray();
		mesh.colors 	= colors.ToArray();
		mesh.triangles 	= tris.ToArray();

		// apply mesh to new gameobject
		MeshFilter 		meshFilter 	= gradientPlaneObject.AddComponent<MeshFilter>();
		meshFilter.sharedMesh = mesh;
		
		MeshRenderer gradientMeshRenderer = gradientPlaneObject.AddComponent<MeshRenderer>();
		
		Material gradientMeshMaterial = new Material(Shader.Find("Unlit/VertexColour"));
		gradientMeshRenderer.material = gradientMeshMaterial;
		gradientPlaneObject.transform.localPosition = Vector3.zero;
		gradientPlaneObject.transform.localRotation = Quaternion.identity;
		gradientPlaneObject.transform.localScale = Vector3.one;
		
		gradientPlaneObject.layer = layer;
	}
}
