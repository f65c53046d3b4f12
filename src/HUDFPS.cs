using UnityEngine;
using UnityEngine.UI;

public class HUDFPS: MonoBehaviour
{
	private float accum   = 0f; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private Text _self;
	public	float  updateInterval = 0.5f;// How often should the number be updated
	
	// Use this for initialization
	void Start()
	{
		_self= GetComponent<Text>();
		timeleft = updateInterval;
	}
	
	// Update is called once per frame
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds this frame's instant FPS, scaled by timeScale, so the average is per displayed
		// frame; for example 0.5 s at 60 frames gives 60 readings near 60.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0)
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			_self.text=format;
			
			// Red below 10 FPS, yellow below 30, green otherwise.
			if(fps < 10)
				_self.color= Color.red;
			else 
			if(fps < 30)
				_self.color=Color.yellow;
			else
				_self.color=Color.green;
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
