/*
 * Shows touch input on screen. Up to ten sphere markers follow the current touches and, when not
 * on mobile, the held mouse button. A drag marker follows TouchInterpreter's drag position. Unused
 * spheres are parked at screen point (-500, -500), the same value getDragPosition returns when
 * there is no drag.
 */
using UnityEngine;

[System.Serializable]
public class TestMain : MonoBehaviour{	
	
	public Camera cam;
	private GameObject[] spheres = new GameObject[10];
	private GameObject drag;
	
	public GameObject spherePrefab;
	public GameObject dragPrefab;

  public virtual void Start(){
    for (int i = 0; i < spheres.Length; i++)
      spheres[i] = (GameObject) GameObject.Instantiate(spherePrefab);
    
    drag = (GameObject) GameObject.Instantiate(dragPrefab);
  }
	
  public virtual void Update(){
    int sphereIdx = 0;
    // Ended and canceled touches get no sphere, so their markers are parked by the loop below.
    foreach (Touch touch in Input.touches){
      if ((touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) && sphereIdx < spheres.Length){
        placeSphereAt(sphereIdx, touch.position.x, touch.position.y);
        sphereIdx ++;
      }
    }

    Vector2 dragPosition = GetComponent<TouchInterpreter>().getDragPosition();
    Vector3 worldDragPosition = cam.ScreenToWorldPoint(new Vector3(dragPosition.x, dragPosition.y, 100));
    drag.transform.position = worldDragPosition;

		
    // Touches past the tenth, and the mouse after ten touches, get no sphere.
    if (!Options.isMobile() && Input.GetMouseButton(0) && sphereIdx < spheres.Length){
      placeSphereAt(sphereIdx, Input.mousePosition.x, Input.mousePosition.y);
      sphereIdx ++;
    }
				
    for (; sphereIdx < spheres.Length; sphereIdx++)
      placeSphereAt(sphereIdx, -500, -500);
  }


	
  public virtual void placeSphereAt(int idx, double x, double y){
    // Screen points are placed 100 units in front of the camera, so every marker sits at that same
    // depth.
    Vector3 worldPosition = cam.ScreenToWorldPoint(new Vector3((float) x, (float) y, 100));
    spheres[idx].transform.position = worldPosition;
  }
}
