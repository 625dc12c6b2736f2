using UnityEngine;
				
public class FPSGUITextBehavior : MonoBehaviour {
	
	public float updateInterval = 0.5f;
	
	private float accum;
	private int frames;
	private float timeleft;
	
	public virtual void Start()
	{
		if( !guiText )
		{
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;	
	}
	
	public virtual void Update()
	{
		timeleft -= Time.deltaTime;
		// This sums per-frame rates scaled by timeScale, so a paused game reads 0. The shown value
		// is their average, not frames divided by elapsed time.
		accum += Time.deltaTime > 0 ? Time.timeScale/Time.deltaTime : 0;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			guiText.text = ""+(accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
