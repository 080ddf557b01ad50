/*
 * Makes an object drop along +z while tumbling once fall is called. The component is disabled in
 * Start and re-enabled by fall, and isDead reports when the object has dropped far enough.
 */
using UnityEngine;

[System.Serializable]
public class Faller : MonoBehaviour {
	public float fallSpeed;
	private float originalZ;
	private Drawable drawable;
	private Vector3 deathRotation;
	private bool falling;
	
	
	public Faller () {
		this.fallSpeed = 8;
	}
	
	public virtual void Start () {
		this.enabled = false;
		falling = false;
	}
		
	public virtual void fall () {
		this.enabled = true;
		this.falling = true;
		// Picks a random spin of up to 3 degrees per frame on each axis, scaled by dt in Update.
		this.deathRotation = new Vector3(Rand.getDouble(-3,3), Rand.getDouble(-3,3), Rand.getDouble(-3,3));
		this.originalZ = this.transform.position.z;
	}
	
	
	public virtual void Update () {
		if (!this.falling)
			return;
		var dt = Time.deltaTime*Data.FPS;
		
		var z = this.transform.position.z + this.fallSpeed * dt;
		var position = this.transform.position;
		position.z = z;
		this.transform.position = position;
		this.transform.Rotate(deathRotation*dt);
	}		

	
	public virtual bool isDead () {
		// The object counts as dead once it is more than 1500 units beyond the z where its fall
		// started.
		return this.falling && this.transform.position.z > this.originalZ + 1500;
	}

	
	public virtual bool isFalling () {
		return this.falling;
	}

}
