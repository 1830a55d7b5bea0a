using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//level setup
[Serializable]
public class SceneList {

	public string SceneName;	//scene name
	public int SceneIndex;		//scene index
	
}

/// <summary>
/// 360touch general city point tranistions and screenshot handling
/// </summary>
public class CityPointManager : MonoSingleton<CityPointManager> {
	

	public Texture2D loadingIcon;		//spinner icon

	/// <summary>
	/// Markers are matched to entries by SceneName.
	/// </summary>
	public SceneList[] cityPoints;		//levels (citypoints and not exibition things)

	/// <summary>
	/// Fade-out and fade-in each take half, so the default 1.5 gives 0.75 s for each.
	/// </summary>
	public float fadeTransitionTime = 1.5f;		//fade time between screen transition (half effects this but is symmetric)
	
	private bool _enabled = true;	//you can disable behavious in runtime for single exhibition use

	private bool _firstCityPointLoad = true;		//reload things on first scene?

	private bool _cityPointClicked = false;	//city point marker was clicked?
	private int _currentPointIndex = 0;		//current point index
	
	private bool _fadeTransition = false;	//screenshot is being interpolated in opacity ?
	private float _fadeTransitionValue = 0.0f;	//value interpolated
	
	private bool _emptySceneLoading = false;	//empty scene is loading ?
	private bool _cityPointSceneLoading = false;	//citypoint scene is loading ?

	private AsyncOperation _loadCityPointProgress;	//async load citypoint scene progress (loadlevel async)
	
	private Texture2D _screenshot = null;	//screenshot texture
	
	private Vector3 _markerPosition = Vector3.zero;	//world position of marker clicked
	
	private float _loadingIconRotation = 0.0f;		//icon rotation at world position

	private bool _takeScreenshot = false;	//screenshot is to be taken ?
	
	
	//setup scene callbacks
	private void Start() {
		EventManager.Instance.AddListener<CityPointMarkerClickEvent>(OnCityPointMarkerClick);

		EventManager.Instance.AddListener<TakeScreenshotCompleteEvent>(OnTakeScreenshotComplete);
	
		// sceneLoaded drives the later steps of a city point transition.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
	}
	
	//destroy scene callback
	private void OnDestroy() {
		// Stops this object's tweens so their callbacks cannot arrive after destruction.
		iTween.Stop(gameObject);
		
		if(EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<CityPointMarkerClickEvent>(OnCityPointMarkerClick);
			
			EventManager.Instance.RemoveListener<TakeScreenshotCompleteEvent>(OnTakeScreenshotComplete);			
		}
		
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	//gui to do the screen fade
	private void OnGUI() {
		
		//fade out - the texture is changed in the first screen rendering
		if(_fadeTransition) {	
			
			// The alpha tints the full-screen screenshot. At 0 it is invisible, and at 1 it fully
			// covers the scene underneath.
			Color tempColor = GUI.color;
			
			tempColor.a = _fadeTransitionValue;
			
			GUI.color = tempColor;

			//draw screenshot as background with fade
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _screenshot);
		}
		
		
		//draw icon spinner at marker world position while characer is being moved to point
		if(_cityPointSceneLoading && _markerPosition != Vector3.zero && Camera.main != null) {
		
			Color tempColor = GUI.color;
			
			tempColor.a = 1.0f;
			
			GUI.color = tempColor;

			//calculate screen position from world position
			Vector3 screenPos = Camera.main.WorldToScreenPoint(_markerPosition);

			// WorldToScreenPoint measures y from the bottom, while GUI measures from the top.
			screenPos.y = Screen.height - screenPos.y;
			
			// GUI.matrix is rotated. The angle goes up one degree per OnGUI call, so spin speed
			// follows how often OnGUI runs.
			GUIUtility.RotateAroundPivot(_loadingIconRotation, new Vector2(screenPos.x, screenPos.y));
			
			_loadingIconRotation++;
			
			Rect screenRect = new Rect((screenPos.x - (loadingIcon.width / 2)), (screenPos.y - (loadingIcon.height / 2)), loadingIcon.width, loadingIcon.height);
			
			GUI.DrawTexture(screenRect, loadingIcon);
		}
	}


	//scene loaded event
	private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode) 
    {
		//empty scene was loaded and waiting for citypoint scene to load
		if (_cityPointClicked) 
        {
			_enabled = true;
			
			//unload unused assets
			Resources.UnloadUnusedAssets();
			
			//load citypoint scene additively if this wasn't a citypoint level load
			if (_emptySceneLoading) 
            {
				_emptySceneLoading = false;
				StartCoroutine(loadCityPointLevelAdditively());
			}
			//a citypoint was loaded so fade in the scene with screenshot texture (an additive load is faded in by its coroutine)
			else if (mode != UnityEngine.SceneManagement.LoadSceneMode.Additive)
            {
				fadeScreenIn();
			}	
		}
	}
	
	/// <summary>
	/// load citypoint in the middle level "EmptyScene"
	/// @info:: not really needed but eventually used to clear things in the scene
	/// </summary>
	public void loadCityPoint() 
    {
		// An index out of range loads nothing, so no fade-in follows.
		if(_currentPointIndex >= 0 && _currentPointIndex < cityPoints.Length)
		{ 
			//set background load priority
			Application.backgroundLoadingPriority = ThreadPriority.High;
			
			EditorDebug.Log("Loading citypoint : " + cityPoints[_currentPointIndex].SceneName);
			
			EditorDebug.Log("Loading empty scene");
			
			//load empty scene (will load citypoint city async additive)
			_emptySceneLoading = true;
			
			// A non-additive load replaces the open scenes, and OnSceneLoaded continues the
			// sequence.
			Application.LoadLevel("EmptyScene");
		}
	}
	
	/// <summary>
	/// load city point additively and put screen fade in when load is complete
	/// </summary>
	private IEnumerator loadCityPointLevelAdditively() {
		
		//load async scene a little late after characte starts to walk (not really necessary but feels better)
		yield return new WaitForSeconds(0.1f);
		
		string cityPoint = cityPoints[_currentPointIndex].SceneName;
		
		
		EditorDebug.Log("Loading citypoint scene additively : " + cityPoint);
		
		_loadCityPointProgress = Application.LoadLevelAdditiveAsync(cityPoint);
		
		// Priority 0 is the lowest among async operations.
		_loadCityPointProgress.priority = 0;

		
		//wait citypoint to be completely loaded
		yield return _loadCityPointProgress;

		
		EditorDebug.Log("Done loading citypoint : " + cityPoint);

		
		// Ends the spinner, which fadeScreenOut turned on.
		_cityPointSceneLoading = false;
		_firstCityPointLoad = false;
		
		//fade city point scene and destroy current empty scene
		fadeScreenIn();
	}
	

	public void OnCityPointMarkerClick(CityPointMarkerClickEvent evt) 
    {
		//marker position to display loading icon
		_markerPosition = evt.Marker.MarkerLocationRef.Position;
		
		//city point scene name and index
		string cityPoint = evt.Marker.CityPoint.SceneName;
		
		// -1 means no match, and a click on an unknown scene name is ignored.
		int cityPointIndex = -1;
		
		
		//search for citypoint index in order to load
		for(int i = 0; i < cityPoints.Length; i++) {
			if(cityPoints[i].SceneName == cityPoint) {
				cityPointIndex = i;
				break;
			}
		}
		
		//set loading state till citypoint scene is loaded
		if(cityPointIndex >= 0) {

			_cityPointClicked = true;			
			_currentPointIndex = cityPointIndex;
			
			//notify that the city point is changing
			EventManager.Instance.TriggerEvent(new CityPointChangeEvent());
			
			//base class will capture a screenshot and return a event
			takeScreenshot();
		}
	}
	
	private void takeScreenshot() {
		EventManager.Instance.TriggerEvent(new TakeScreenshotEvent());
	}
	
	//screenshot captured in base class
	private void OnTakeScreenshotComplete(TakeScreenshotCompleteEvent evt) {
		
		_screenshot = evt.Screenshot;
		
		fadeScreenOut();
	}


	//helper methods for screen fade transition

	private void fadeScreenOut() {
		_cityPointSceneLoading = true;
		
		_fadeTransition = true;
		_fadeTransitionValue = 0.0f;
		
		
		// After a 0.1 s delay, ramps 0 to 1. The true parameter makes completion start the scene
		// load.
		iTween.ValueTo(gameObject, iTween.Hash("name", "CityPointManagerFadeScreenOut", "from", 0, "to", 1, "time", (fadeTransitionTime / 2), "delay", 0.1f, "onupdate", "OnChangeTransitionFade", "oncomplete", "OnTransitionFadeComplete", "oncompleteparams", true));
	}
	
	private void fadeScreenIn() {
		_fadeTransition = true;
		_fadeTransitionValue = 1.0f;
		
		// No delay, ramps 1 to 0. The false parameter makes completion clear the transition state.
		iTween.ValueTo(gameObject, iTween.Hash("name", "CityPointManagerFadeScreenIn", "from", 1, "to", 0, "time", (fadeTransitionTime / 2), "onupdate", "OnChangeTransitionFade", "oncomplete", "OnTransitionFadeComplete", "oncompleteparams", false));
	}

	//iTween callbacks

	private void OnChangeTransitionFade(float fadeValue) {
		_fadeTransitionValue = fadeValue;
	}
	
	private void OnTransitionFadeComplete(bool load) {

		// Both fades are stopped by name, and any exception from stopping is ignored.
		try { 
			iTween.StopByName("CityPointManagerFadeScreenOut");
			iTween.StopByName("CityPointManagerFadeScreenIn");
		}
		catch {
		}
		
		//load next city point (position will be set in the leveldone script)
		if(load) {

			loadCityPoint();

		}
		else {
			
			// Clearing this makes OnSceneLoaded ignore later loads until the next click.
			_cityPointClicked = false;
			_fadeTransition = false;
			
			//destroy screenshot texture
			UnityEngine.Object.Destroy(_screenshot);
			_screenshot = null;
		}
	}
}
