using UnityEngine;

[System.Serializable]
public class MeshCollisionHandler {


	/// <summary>
	/// Only x and y count: the point is hit if it lies inside any triangle of the mesh seen flat
	/// along z; an empty mesh never hits.
	/// </summary>
	public static bool isCollision (Mesh mesh, Vector3 loc) {
		var vertices = mesh.vertices;
		var triangles = mesh.triangles;
		
		for (var i=0; i<triangles.Length;i+=3) {
			if (MeshCollisionHandler.isInTriangle(loc, vertices[triangles[i]], vertices[triangles[i+1]], vertices[triangles[i+2]])) {
				return true;
			}
		}
		return false;
	}
	
	
	
	// true if points p1 and p2 are on the same side of line a->b
	public static bool onSameSide(Vector3 p1, Vector3 p2, Vector3 a, Vector3 b) {
			Vector3 cp1 = Vector3.Cross(new Vector3(b.x - a.x, b.y - a.y, 0), new Vector3(p1.x - a.x, p1.y - a.y, 0)); 
			Vector3 cp2 = Vector3.Cross(new Vector3(b.x - a.x, b.y - a.y, 0), new Vector3(p2.x - a.x, p2.y - a.y, 0));
			// Points on the line count as the same side, so a point on a triangle edge counts as
			// inside.
			return (Vector3.Dot(cp1, cp2) >= 0);
	}
	
	// true if point p is inside triangle abc
	public static bool isInTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c) {
			bool inside = MeshCollisionHandler.onSameSide(p, a, b, c);
			if (inside) // to avoid needless recomputation
				inside = MeshCollisionHandler.onSameSide(p, b, a, c);
			if (inside)
				inside = MeshCollisionHandler.onSameSide(p, c, a, b);
			return inside;
	}
}
