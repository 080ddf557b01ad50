using UnityEngine;


[System.Serializable]
public class FPSTimer : MonoBehaviour
{
	public float updateInterval; // How often should the number update?
	
	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private int totalFrames;
	private float totalTime;

	public FPSTimer()
	{
		updateInterval=0.5f;
	}
	
	public virtual void  Start()
	{
		if (!GetComponent(typeof(GUIText)))
		{
			print("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return ;
		}


		timeleft = updateInterval;
	}
	
	public virtual void  Update()
	{
		timeleft -= Time.deltaTime;
		// Sums per-frame rates scaled by timeScale, so the display is their average over the
		// interval.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		totalFrames++;
		totalTime+=Time.deltaTime;

		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0f)
		{
			// display two fractional digits (f2 format)
			GetComponent<GUIText>().text = (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}

	public virtual float getTotalAverageFPS()
	{
		// This is totalFrames/totalTime. For example, 600 frames in 10 seconds gives 60. Before
		// any Update it yields NaN.
		float avg=totalTime/totalFrames;
		return 1/avg;
	}
}
