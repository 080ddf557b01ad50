/*
 * Point-to-line helpers working in the xy plane and returning points with z = 0; u is the
 * projection parameter along p1 to p2.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GeometryUtil {

public static Vector3 projectPointOnLine (Vector3 p1, Vector3 p2, Vector3 p){
  // Example: p1 (0,0), p2 (2,0) and p (1,3) give u = 2/4 = 0.5, so the projected point is (1,0,0).
  float u = ((p.x - p1.x)*(p2.x-p1.x) + (p.y-p1.y)*(p2.y-p1.y))/(Vector3.Distance(p1,p2) * Vector3.Distance(p1,p2));
  
  return new Vector3(p1.x + u*(p2.x-p1.x), p1.y + u*(p2.y-p1.y), 0f);  
}



public static float distancePointFromLine (Vector3 p1, Vector3 p2, Vector3 p){
  float u = ((p.x - p1.x)*(p2.x-p1.x) + (p.y-p1.y)*(p2.y-p1.y))/(Vector3.Distance(p1,p2) * Vector3.Distance(p1,p2));
  
  // Clamps to the segment: u below 0 or above 1 measures to the nearer endpoint instead.
  if(u < 0.0f) return Vector3.Distance(p1, p);
  else if(u > 1.0f) return Vector3.Distance(p2, p);
  return Vector3.Distance(new Vector3(p1.x + u*(p2.x-p1.x), p1.y + u*(p2.y-p1.y), 0f), p);  
}

}
