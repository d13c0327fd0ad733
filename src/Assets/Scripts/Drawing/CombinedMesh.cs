using System;
using System.Collections.Generic;
using UnityEngine;

//Combines all of an objects lines into one mesh for performance reasons
public class CombinedMesh : DrawingMesh
{
	/// <summary>
	/// Drawings with the same type and lastModified value share one cached mesh.
	/// </summary>
	private struct DrawingKey
	{
		public DrawingType drawingType;
		public DateTime lastModified;
	}

	private static readonly Dictionary<DrawingKey, CombinedMesh> _cache = new Dictionary<DrawingKey, CombinedMesh>();

	public static CombinedMesh Get(Drawing drawing, Shader lineShader, List<Line> lines)
	{
		DrawingKey drawingKey = new DrawingKey
		{
			drawingType = drawing.drawingType,
			lastModified = drawing.lastModified.GetValueOrDefault()
		};

		CombinedMesh combinedMesh;
		// Drawings without lastModified are never cached. An entry whose mesh has been destroyed
		// is rebuilt.
		if (drawing.lastModified.HasValue && _cache.TryGetValue(drawingKey, out combinedMesh) && combinedMesh.mesh)
		{
			// The caller gets a copy, so every drawing owns its own mesh instance.
			return new CombinedMesh(lineShader, combinedMesh, drawing);
		}
		
		CombinedMesh newCombinedMesh = new CombinedMesh(lineShader, lines, drawing.transform);
		if (drawing.lastModified.HasValue)
		{
			// The cache stores a separate copy, so changes to the returned mesh don't reach the
			// cached one.
			_cache[drawingKey] = new CombinedMesh(lineShader, newCombinedMesh, drawing);
		}
		return newCombinedMesh;
	}

	//copy
	private CombinedMesh(Shader lineShader, CombinedMesh combinedMesh, Drawing drawing)
	{
		//create variables based on existing drawing
		material = new Material(lineShader);
		material.color = Color.white;
		mesh = UnityEngine.Object.Instantiate(combinedMesh.mesh) as Mesh;
		// Requires drawing.lines to be non-empty.
		distortion = drawing.lines[0].distortion;
		_parentTransform = drawing.transform;
		_parentDrawing = drawing;
		originalVertices = mesh.vertices;
		newVertices = new Vector3[originalVertices.Length];
		complete = true;
	}

	//original
	private CombinedMesh(Shader lineShader, List<Line> lines, Transform transform)
	{
		// Requires lines to be non-empty. All lines take the first line's distortion.
		Line referenceLine = lines[0];

		//create variables based on existing drawing
		material = new Material(lineShader);
		material.color = Color.white;
		distortion = referenceLine.distortion;
		_parentTransform = transform;
		Drawing parentDrawing = transform.GetComponent<Drawing>();
		_parentDrawing = parentDrawing;

		//create a (new) mesh
		Mesh subMesh;
		mesh = new Mesh();
		int vertexCount = 0;
		int trianglesCount = 0;


		//sum all the mesh subobjects vertices and triangles count so as to fit all in one array
		for (int j = 0; j < lines.Count; j++){
			subMesh = lines[j].mesh;
			vertexCount += subMesh.vertices.Length;
			trianglesCount += subMesh.triangles.Length;
		}

		//instantiate the arrays that will hold informations
		Vector3[] subVertices = new Vector3[vertexCount];
		Color32[] vertexColors = new Color32[vertexCount];
		int[] subTriangles = new int[trianglesCount];

		int u = 0;
		int z = 0;
		int y = 0;
		Line groupLine;
		//for every submeshs
		for (int vertexGroup = 0; vertexGroup < lines.Count; vertexGroup++){
			groupLine = lines[vertexGroup];
			//for every vertex
			for (int meshVertex = 0; meshVertex < groupLine.mesh.vertices.Length; meshVertex++)
			{
				//add it to the array
				subVertices[u] = groupLine.mesh.vertices[meshVertex];
				// Each line's material color is baked into the vertex colors, since the combined
				// material is plain white.
				vertexColors[u] = groupLine.material.color; //same color for every vertex in the submesh
				u++;
			}

			//same thing but for triangles.
			//since we add more vertices at each iteration, we have to make triangle reference on the right vertices :
			// we always add to the triangle reference number (given by unity) the amount of vertices since before adding this submesh
			for (int meshVertex = 0; meshVertex < groupLine.mesh.triangles.Length; meshVertex++)
			{
				// y is the number of vertices already added. For example, if the first line has 4
				// vertices, the second line's index 0 becomes 4.
				subTriangles[z] = groupLine.mesh.triangles[meshVertex] + y;
				z++;
			}
			//save this vertices amount for the next iteration
			y = u;
		}
		//apply these value to our mesh
		mesh.vertices = subVertices;
		mesh.triangles = subTriangles;
		mesh.colors32 = vertexColors;
		//this is supposed to remove unused vertices
		//also does a few things related to the triangles order, which is useful
		mesh.Optimize();

		//calculate the new bounds of the mesh
		mesh.RecalculateBounds();
		// Vertices are read after Optimize, so originalVertices matches the final mesh.
		originalVertices = mesh.vertices;
		newVertices = new Vector3[originalVertices.Length];
		complete = true;
	}

	public override void MakeEvil()
	{
		Color32[] colors = mesh.colors32;
		for (int i = 0; i < colors.Length; i++){
			// Each vertex color is blended halfway toward purple.
			colors[i] = Color.Lerp(colors[i], EpicColors.Purple, 0.5f);
		}
		mesh.colors32 = colors;
		evil = true;
	}
}
