using UnityEngine;
using System.Collections;

/// <summary>
/// 360touch app manager monosingleton
/// @info: You can disable/enable some behaviours in editor build from here
/// @info: Difference between editor build and release build behaviour (EditorDebugLog, BuildDebugLog)
/// </summary>
public class AppManager : MonoSingleton<AppManager> {

	public enum InternetSpeedQuality{High, Normal, Low}
	public enum ViewMode{Gyro, Touch}


	public float Version = 1.0f;		//set current app version
	
	public float ReferenceGUIWidth = 1920;		//set refrence gui width size (info: the gui is not scaled by screen size but by the resolution set here)
	public float ReferenceGUIHeight = 1080;		//set refrence gui height size

	public int TargetFrameRate = 60;	//set main targetframe rate

	public bool DetectInternetSpeed = true;		//do you want to detect internet speed? (info: it adds the video gui if connected in the beggining of the app)

	public string PingAddress = "74.125.79.99";		//address pinged to check the internet speed
	
	public bool EditorDebugLog = true;			//enable log in editor instance
	public bool BuildDebugLog = true;			//enable log in release build (bad performance)
	
	
	[HideInInspector]
	public InternetSpeedQuality SpeedQuality = InternetSpeedQuality.Normal;		//detected internet quality (info: shows video gui or not on first moment)
	public ViewMode CurrentViewMode = ViewMode.Touch;		//set current view mode for android (in desktop or ios is in touch mode)
	
	[HideInInspector]
	public bool GyroSupported = true;		//is this device gyro supported? should be false if you are using a android emulator (bluestacks)

	[HideInInspector]
	public bool AppFirstLaunched = true;		//the app is being launched for the first time? non options menu implemented also not being saved

	[HideInInspector]
	public bool GUIVisible = true;		//the gui is currently visible (video is being played and gui is hiden)


	private bool _paused = false;		//the app was paused?

	private bool _checkedInternet = false; 		//internet connection was checked?

	private bool _autoSetQuality = false;	 	//auto detect and set device perfomance value


	public void Awake() {
		// base.Awake runs before Setup.
		base.Awake();
		
		Setup();
	}
	
	private void Setup() {
		//setup editor build behaviour
		EditorDebug.Enabled = Application.isEditor ? EditorDebugLog : BuildDebugLog;
		
		//setup target framerate
		Application.targetFrameRate = TargetFrameRate;
		
		//detect gyro support
		GyroSupported = SystemInfo.supportsGyroscope;

		//force touch mode in editor
		if(Application.isEditor) {
			// The editor always uses touch mode, whatever is set in the inspector.
			CurrentViewMode = ViewMode.Touch;
		}

		//internet connection and speed check to show video or not
		if(!_checkedInternet && DetectInternetSpeed) {

			// The speed check runs at most once, and only if a network is reachable at launch.
			// Otherwise SpeedQuality stays Normal and no CheckInternetSpeedDoneEvent is raised.
			if(Application.internetReachability != NetworkReachability.NotReachable) {
				_checkedInternet = true;
				StartCoroutine(CheckInternetSpeed());
			}
		}
		

		//do only once on app launch
		if(!_autoSetQuality) { 

			_autoSetQuality = true;
			
			//auto detect and set device quality settings
			AutoSetQuality();
		}
	}

	//menu exit with escape key in app
	private void Update() {
		
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Quit();
		}

	}


	//events order

	//1
	public void Quit() {
		Application.Quit();
	}

	//2
	private void OnApplicationQuit() {
		// Writes pending PlayerPrefs to disk as the app exits.
		PlayerPrefs.Save();
	}


	//check internet reachability and speed with a ping
	private IEnumerator CheckInternetSpeed() {
		//it takes a while to get internet reachability
		yield return new WaitForSeconds(1.0f);

		float pingTime = 0;

		Ping testPing = new Ping(PingAddress);
		while(!testPing.isDone) 
        {
			// Sums frame times until the ping finishes, so the result is in seconds and rounded to
			// frame length. There is no timeout, so the loop waits until isDone.
			pingTime += Time.deltaTime;
			yield return null;
		}


		//decrement sequentially
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) 
        {
			SpeedQuality = InternetSpeedQuality.High; 
		}
        else if(pingTime <= 1.0f) 
        {
			SpeedQuality = InternetSpeedQuality.High;
		}
        else if(pingTime <= 2.0f)
        {
			SpeedQuality = InternetSpeedQuality.Normal;
		}
        else 
        {
			SpeedQuality = InternetSpeedQuality.Low;
		}
		
		EditorDebug.Log("Checked Internet Speed : " + SpeedQuality + " : " + Application.internetReachability + " : " + pingTime + " : " + testPing.time);

		EventManager.Instance.TriggerEvent(new CheckInternetSpeedDoneEvent(SpeedQuality));
	}


	//you can see this in the player settings for each platform also but not the same

	//detect the device perfomance value automatically
	private void AutoSetQuality() 
    {
		int quality = DetectQuality();

		// The returned index must exist among the levels set up in QualitySettings.
		QualitySettings.SetQualityLevel(quality);
		
		EditorDebug.Log("Detected device quality level : " + quality);
		
		EventManager.Instance.TriggerEvent(new QualityChangedEvent(quality));
	}
	
	//quality profiles values set in the qualitysettings
	public int DetectQuality() 
    {
		int shaderLevel = SystemInfo.graphicsShaderLevel;
		int fillrate = SystemInfo.graphicsPixelFillrate;
		int videoMem = SystemInfo.graphicsMemorySize;
		int cpuCount = SystemInfo.processorCount;

		// A negative fillrate means the device reported none, so an estimate is built from shader
		// level, core count and video memory. For example, shader level 25 with 4 cores and 1024
		// MB gives 2000 × 2 × 2 = 8000.
		if (fillrate < 0) 
        {  
			if (shaderLevel < 10) 
            {    
				fillrate = 1000; 
			}
            else if (shaderLevel < 20) 
            {    
				fillrate = 1300;
			}
            else if (shaderLevel < 30) 
            {    
				fillrate = 2000; 
			}
            else 
            {    
				fillrate = 3000; 
			}
			
			if (cpuCount >= 6) 
            { 
				fillrate *= 3;
			}
            else if (cpuCount >= 3)
            {
				fillrate *= 2;
			}
			
			if (videoMem >= 512) 
            {    
				fillrate *= 2;
			}
            else if (videoMem <= 128) 
            { 
				fillrate /= 2; 
			}
		}
		

		int x = Screen.width;
		int y = Screen.height;
		
		float complexity = (x * y + 120000) * (30f / 1000000f);

		//quality profiles equation to detect perfomance level
		int[] equations = new int[6];	
		
		equations[0] = 5;
		equations[1] = 30;
		equations[2] = 80;
		equations[3] = 130;
		equations[4] = 200;
		equations[5] = 320;

		// The result counts how many thresholds from equations[1] upward the fillrate exceeds,
		// capped at 5.
		int i = 0;
		for (; i < (equations.Length - 1) && fillrate > (complexity * equations[i + 1]); ++i)
			;
			
		return i;
	}
}
