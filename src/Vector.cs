/*
 * Distance in the x-y plane only; z is ignored, so (0,0,5) to (3,4,-9) gives 5.
 */
using UnityEngine;

[System.Serializable]
public class Vector{
	
	public static float Distance2D(Vector3 p1, Vector3 p2){
		return Mathf.Sqrt((p2.x-p1.x) * (p2.x-p1.x) + (p2.y-p1.y) * (p2.y-p1.y));
	}

}
