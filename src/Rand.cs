/*
 * Wraps UnityEngine.Random to give floats, rounded ints, signs, booleans and normally distributed
 * values. The tick overloads return 1 when tick is false.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Rand {
	public static int getInt(int min, int max) {
		// The rounding gives both ends half the weight of the inner values. For getInt(0, 1),
		// draws below 0.5 give 0 and the rest give 1.
		return (int) Mathf.Round(min + getDouble() * (max - min));
	}
	
	public static float getDouble() {
		return UnityEngine.Random.Range(0.0f, 1.0f);
	}
	
	public static float getDouble(float min, float max) {
		return UnityEngine.Random.Range(min, max);
	}
	
	public static float getDouble(bool tick) {
		return (tick) ? UnityEngine.Random.Range(0, 1.0f) : 1.0f;
	}
	
	public static float getDouble(float min, float max, bool tick) {
		return (tick) ? UnityEngine.Random.Range(min, max) : 1.0f;
	}
	
	public static float getSign() {
		return (getInt(0, 1) == 0) ? -1 : 1.0f;
	}
	
	public static bool getBoolean() {
		return getInt(0, 1) == 0;
	}
	
	/// <summary>
	/// This is the Marsaglia polar method. Pairs are redrawn until they fall inside the unit
	/// circle, then one standard normal value is returned and its partner is dropped.
	/// </summary>
	public static float getNormDouble() {
		float x1, x2, w, y1;
		
		while (true) {
			x1 = 2.0f * getDouble() - 1.0f;
			x2 = 2.0f * getDouble() - 1.0f;
			
			w = x1 * x1 + x2 * x2;
			
			if ( w < 1.0f )
				break;
		}
		
		w = Mathf.Sqrt((-2.0f * Mathf.Log(w)) / w);
		
		y1 = x1 * w;
		
		return y1;
	}
}
