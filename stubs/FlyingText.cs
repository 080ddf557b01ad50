// Stand-in for the FlyingText 3D-text asset: GetObject(text) makes a new object named after the text,
// with a renderer and its own material; no glyph meshes are built.
using UnityEngine;

public class FlyingText : MonoBehaviour {
	public static GameObject GetObject(string text) {
		var go = new GameObject(text);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>().material = new Material();
		return go;
	}
}
