/*
 * Builds single-quad GameObjects that carry a MeshFilter and a MeshRenderer. Every quad uses four
 * vertices with the same corner order, two-triangle index list and UV set. The first overload
 * makes a unit quad with one corner at the origin on the XY plane, and throws for any other
 * orientation. The second overload sizes the quad to a Bounds, spanning center plus or minus
 * extents on the XY or XZ plane, with the remaining axis set to zero. Neither overload assigns a
 * material.
 */
using System;
using UnityEngine;


public static class Quad
{
	public enum Orientation
	{
		XY,
		XZ
	}
	
	/// <summary>
	/// Vertices are ordered top-right, bottom-right, top-left, bottom-left, so triangles 0-1-2 and
	/// 2-1-3 share the diagonal between vertices 1 and 2.
	/// </summary>
	private static readonly int[] quadTri = new int[6] { 0, 1, 2, 2, 1, 3 };
	/// <summary>
	/// Each UV equals its vertex's corner on the unit quad, so the texture spans the whole quad
	/// with (1,1) at the corner with the largest coordinates.
	/// </summary>
	private static readonly Vector2[] quadUV = new Vector2[4] {
		new Vector2(1, 1),
		new Vector2(1, 0),
		new Vector2(0, 1),
		new Vector2(0, 0)
	};
	
	// Quad identity vertices (relative to origin of quad) - XY plane
	private static readonly Vector3[] quadVertsXY = new Vector3[4] {
		new Vector3( 1f,  1f , 0),
		new Vector3( 1f,  0f , 0),
		new Vector3( 0f,  1f , 0),
		new Vector3( 0f,  0f , 0)
	};

	public static GameObject CreateQuad(Orientation orientation = Orientation.XY)
	{
		GameObject go = new GameObject();
		MeshFilter mf = go.AddComponent<MeshFilter>();
		Mesh m = new Mesh();
		MeshRenderer mr = go.AddComponent<MeshRenderer>();
		
		// A new GameObject has no parent, so these local values are also world values and the mesh
		// appears exactly where its vertex data places it.
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.transform.localRotation = Quaternion.identity;

		if (orientation == Orientation.XY)
		{
			m.vertices = quadVertsXY;
		}
		else
		{
			throw new NotSupportedException();
		}
		
		m.uv = quadUV;
		m.triangles = quadTri;
		m.Optimize();

		mf.sharedMesh = m;
		m.RecalculateBounds();

		return go;
	}

	/// <summary>
	/// 指定したボーダーサイズに何にもないクアッドを生成
	/// </summary>
	/// <returns>The quad.</returns>
	/// <param name="bounds">Bounds.</param>
	public static GameObject CreateQuad(Bounds bounds, Orientation orientation)
	{
		GameObject go = new GameObject();
		MeshFilter mf = go.AddComponent<MeshFilter>();
		Mesh m = new Mesh();
		
		Vector3[] quadVertsCornered;
		// Example: a Bounds centered at (2,0,3) with extents (1,1,1) gives an XZ quad with x from
		// 1 to 3, z from 2 to 4, and y at 0, so the center's y is ignored. Any orientation other
		// than XZ builds the XY version and drops z.
		if (orientation == Orientation.XZ)
		{
			quadVertsCornered = new Vector3[4] {
				new Vector3(bounds.center.x + bounds.extents.x, 0, bounds.center.z + bounds.extents.z),
				new Vector3(bounds.center.x + bounds.extents.x, 0, bounds.center.z - bounds.extents.z),
				new Vector3(bounds.center.x - bounds.extents.x, 0, bounds.center.z + bounds.extents.z),
				new Vector3(bounds.center.x - bounds.extents.x, 0, bounds.center.z - bounds.extents.z)
			};			
		}
		else 
		{
			quadVertsCornered = new Vector3[4] {
				new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y + bounds.extents.y, 0),
				new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y - bounds.extents.y, 0),
				new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y + bounds.extents.y, 0),
				new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y - bounds.extents.y, 0)
			};
		}

		MeshRenderer mr = go.AddComponent<MeshRenderer>();		
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.transform.localRotation = Quaternion.identity;
		
		m.vertices = quadVertsCornered;
		
		m.uv = quadUV;
		m.triangles = quadTri;
		m.Optimize();
		
		mf.sharedMesh = m;
		m.RecalculateBounds();
		
		return go;
	}
}
