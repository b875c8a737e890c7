using UnityEngine;

public class FPSCounter : MonoBehaviour {
	public float updateInterval = 0.5f;

	private float accum = 0; // FPS accumulator over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	public void Start()
	{
		// Without a GUIText there is nowhere to draw, so the counter turns itself off.
		if( !guiText )
		{	
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		
		
		timeleft = updateInterval;  
	}

	public void Update()
	{
		timeleft -= Time.deltaTime;
		// timeScale undoes the scaling of deltaTime. A paused frame has no time and is not counted,
		// so the text holds its last rate while paused. E.g. 30 frames at 1/60 s sum to 1800, and
		// 1800/30 = 60.
		if(Time.deltaTime > 0)
		{
			accum += Time.timeScale/Time.deltaTime;
			++frames;
		}
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0f )
		{
			// display two fractional digits (f2 format)
			
			guiText.text = (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;

		}
	}
}
