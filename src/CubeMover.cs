/*
 * Rolls a cube one quarter turn at a time. While idle, getViableAngles offers the four axis
 * directions based on initialDirection. moveTo sets a pivot and axis for the chosen angle, and
 * Update rotates the cube about them each frame until a quarter turn is done. The moving flag is
 * the shared state between these methods, and init must set size before moveTo uses it as the
 * pivot offset.
 */
using UnityEngine;

[System.Serializable]
public class CubeMover : MonoBehaviour, Mover {
	public bool moving;
	public float angle;
	public Vector3 rotationPoint;
	public Vector3 rotationAxis;
	public float totalRotation;
	public float originalZ;
	public float initialDirection;
	public float moveSpeed;
	public float size;
	
	public virtual void init (float initialDirection, float moveSpeed, float size) {
		this.initialDirection = initialDirection;
		this.moveSpeed = moveSpeed;
		this.size = size;
	}	

	
	/// <summary>
	/// Returns null while a roll is in progress, so callers must check the result before picking an
	/// angle.
	/// </summary>
	public virtual float[] getViableAngles() {
		if (this.moving)
			return null;
		var a = this.initialDirection;
		return new float[] {a, a+Mathf.PI/2, a+Mathf.PI, a+1.5f*Mathf.PI};
	}
	
	public virtual void moveTo (float angle) {
		this.angle = angle;
		//Turn back the z displacement made by gravity
		this.rotationPoint = this.transform.position + new Vector3(
			this.size * Mathf.Cos(this.angle), 
			this.size * Mathf.Sin(this.angle), 
			this.size);
		// The axis is the roll direction turned a quarter turn in the XY plane, so the cube tips
		// over its edge facing angle.
		this.rotationAxis = new Vector3(
			this.size * Mathf.Cos(this.angle + Mathf.PI / 2), 
			this.size * Mathf.Sin(this.angle + Mathf.PI / 2), 
			0);
		this.originalZ = this.transform.position.z;
		
		this.totalRotation = 0;
		this.moving = true;
	}


	public virtual void Update () {
		//Get the time factor of this frame in a 60 FPS scale
		var dt = Time.deltaTime;
		// dt becomes a count of frames at Data.FPS; a frame lasting exactly 1/Data.FPS seconds
		// gives 1.
		dt /= (1.0f / Data.FPS);

		if (this.moving) {
			// The step grows with progress: halfway through a roll the ratio is 0.5, so the step
			// is multiplied by e^0.9, about 2.46, and the roll speeds up toward its end.
			var rotation = (this.moveSpeed * dt / this.size) * Mathf.PI/2;
			var rotationRatio = this.totalRotation / (Mathf.PI/2);
			rotation *= Mathf.Exp(rotationRatio*1.8f);
			// RotateAround takes degrees, so the radian step is converted and applied negated
			// about the axis.
			this.transform.RotateAround(this.rotationPoint, this.rotationAxis, -rotation*180/Mathf.PI);
			this.totalRotation += rotation;
			//Check if rotation is completed
			if (this.totalRotation >= (Mathf.PI/2)) {
				// Any overshoot past a quarter turn is rotated back, so each roll ends at exactly
				// 90 degrees.
				var remainder = this.totalRotation - (Mathf.PI/2);
				this.transform.RotateAround(this.rotationPoint, this.rotationAxis, remainder*180/Mathf.PI);
				//Turn back z level messed by collision
				var position = this.transform.position;
				position.z = this.originalZ;
				this.transform.position = position;
				this.moving = false;
			}
		}
	}
}
