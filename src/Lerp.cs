/*
 * Piecewise-linear lookup over ascending points. For example, points {0,10,20} with values {0,1,3}
 * give 2 at 15, and inputs outside the range are clamped to the end values.
 */
using System;

[System.Serializable]
public class Lerp {
	
	private float[] points;
	private float[] values;
	
	public Lerp (float[] points, float[] values) {
		this.points = points;
		this.values = values;
	}
	
	public virtual float interpolate (float point) {
	 	
		if(point < points[0]) point = points[0];
		if(point > points[points.Length-1]) point = points[points.Length-1]-Single.Epsilon;
		
		int pairIndex = 0;
		
		while(point > points[pairIndex+1])
			pairIndex++;
		
		float localRange = (point-points[pairIndex])/(points[pairIndex+1]-points[pairIndex]);
		
		return values[pairIndex]+localRange*(values[pairIndex+1]-values[pairIndex]);
	}
}
