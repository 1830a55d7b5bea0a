/*
 * Drives the map screen's point buttons. In the editor, when not playing, Update keeps MapButtons
 * sorted by height whenever the array's length changes. In play mode the buttons fade in one after
 * another and a map point click loads that button's scene. The click handler disables every button
 * and runs StartLoad, which fills the button's blink image as a progress bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Map manager.
/// </summary>
[ExecuteInEditMode]
public class MapManager : MonoBehaviour
{
    public MapPointButton[] MapButtons;
    
    public float ButtonFadeStartDelay = 0.5f;
    public float ButtonFadeDelay = 0.25f;

	private AsyncOperation _loading;
	private MapPointButton _button;
	private bool _sceneLoaded;
    /// <summary>
    /// Length at the last sort. A re-sort happens only when buttons are added or removed, not when
    /// they are moved.
    /// </summary>
    private int _recMapButtonLength;

	// Use this for initialization
	void Start()
	{
		// In edit mode the runtime behaviour is skipped, because the script also runs outside play
		// mode.
		if (!Application.isPlaying) {
			return;
		}

        Invoke("FadeIn", ButtonFadeStartDelay);

        Resources.UnloadUnusedAssets();
        GC.Collect();
	}

	void OnEnable()
	{
        if (!Application.isPlaying) {
            return;
        }
        
        ToggleButtons(true);
        EventManager.Instance.AddListener<MapPointClickEvent>(OnMapPointClicked);
    }

	void OnDisable()
	{
        if (!Application.isPlaying) {
            return;
        }

        if (EventManager.Instance != null) {
            EventManager.Instance.RemoveListener<MapPointClickEvent>(OnMapPointClicked);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!Application.isPlaying) {
            if (_recMapButtonLength != MapButtons.Length) {
                var templist = new List<MapPointButton>(MapButtons);
                templist.Sort(SortMapButtons);
                MapButtons = templist.ToArray();
                _recMapButtonLength = MapButtons.Length;
            }
        }
    }

    /// <summary>
    /// Orders buttons by ascending y. For example, buttons at y 2 and y 5 give -1, so the lower one
    /// comes first and FadeIn shows it first.
    /// </summary>
    private int SortMapButtons(MapPointButton button1, MapPointButton button2)
    {
        if (button1.transform.position.y < button2.transform.position.y)
        {
            return -1;
        }
        else if (button1.transform.position.y == button2.transform.position.y)
        {
            return 0;
        }
        else if (button1.transform.position.y > button2.transform.position.y)
        {
            return 1;
        }

        return 0;
    }

    void OnMapPointClicked(MapPointClickEvent evt)
	{
		MapPointButton button = evt.Button;
		// _sceneLoaded turns true only in OnDoneLoading; from then on further clicks are ignored.
		if (button && !_sceneLoaded) {
			ToggleButtons(false);
			StartCoroutine(StartLoad(button));
		}
	}

	IEnumerator StartLoad(MapPointButton button)
	{
		_sceneLoaded = false;
		_button = button;

		EditorDebug.Log("Loading scene : " + _button.LoadCityPoint.SceneName);

		_button.BlinkImageRef.Stop();
		_button.BlinkImageRef.Reset();
		_button.BlinkImageRef.ImageRef.fillAmount = 0;
		// In the editor a one-second tween fills the image and calls OnDoneLoading when it
		// completes. In a player the fill follows real load progress instead.
		if (Application.isEditor)
		{
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0,
				"to", 1,
				"time", 1,
				"onupdate", (Action<object>)((value) => {
					_button.BlinkImageRef.ImageRef.fillAmount = (float)value;
				}),
				"oncomplete", "OnDoneLoading"
			));
		}

		yield return new WaitForSeconds(0.25f);

        _loading = SceneManager.LoadSceneAsync(_button.LoadCityPoint.SceneIndex, LoadSceneMode.Single);
		_loading.allowSceneActivation = true;

		if (!Application.isEditor)
		{
			// Stops once loading is done or progress reaches 0.99, then forces a full bar.
			while (!_loading.isDone && _loading.progress < 0.99f)
			{
				_button.BlinkImageRef.ImageRef.fillAmount = _loading.progress;
				yield return null;
			}
			_button.BlinkImageRef.ImageRef.fillAmount = 1;
			yield return new WaitForEndOfFrame();   // Prevents white flickering during scene change.
			OnDoneLoading();
		}

	}

	private void OnDoneLoading()
	{
		_sceneLoaded = true;
		_loading.allowSceneActivation = true;
	}

	private void ToggleButtons(bool enabled)
	{
        for (int i = 0; i < MapButtons.Length; i++) {
            MapButtons[i].IsEnabled = enabled;
        }
    }

    /// <summary>
    /// Each button's delay grows by ButtonFadeDelay. With 0.25 the delays are 0, 0.25, 0.5 and so
    /// on.
    /// </summary>
    public void FadeIn() {
        float delay = 0.0f;
        for (int i = 0; i < MapButtons.Length; i++) {
            MapButtons[i].Show(delay);
            delay += ButtonFadeDelay;
        }
    }
}
