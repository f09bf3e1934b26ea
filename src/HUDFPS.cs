using UnityEngine;

public class HUDFPS : MonoBehaviour 
{
	public float updateInterval = 0.5F;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	private float fps;
	
	private string format;	
	
	void Start()
	{
		timeleft = updateInterval;
	}
	
	void Update()
	{		
		if (GameCore.debug_mode) 
		{
			timeleft -= Time.deltaTime;
			// Sums per-frame rates scaled by timeScale. At deltaTime 0.02 and timeScale 1 this
			// adds 50, and while paused it adds 0.
			accum += (Time.deltaTime > 0) ? Time.timeScale/Time.deltaTime : 0;
			++frames;
			
			// Interval ended - update GUI text and start new interval
			if( timeleft <= 0.0 )
			{
				// display two fractional digits (f2 format)
				fps = accum/frames;
				format = System.String.Format("{0:F2} FPS",fps);	
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}
		}
	}
	
	private int widthp(int p)
	{
		return p * Screen.width / 100;
	}
	
	private int heightp(int p)
	{
		return p * Screen.height / 100;
	}
	
	void OnGUI()
	{
		if (GameCore.debug_mode) 
		{
			int fontSize =  Screen.width / 17;
			int boxFontSize = fontSize-32;
			if (boxFontSize < 14) 
				boxFontSize = 14;
			GUI.skin.label.fontSize = boxFontSize; 
			GUI.skin.box.fontSize = boxFontSize; 
			// Concatenating shows an empty box, without failing, until the first interval has set
			// format.
			GUI.Box(new Rect(widthp(70), Screen.height - heightp(8), widthp(20), heightp(8)), string.Empty + format);	
		}
	}
}
