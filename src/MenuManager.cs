/*
 * Runs the main menu. Start shows the version, either plays the intro video or shows the menu at
 * once, applies the saved settings and builds the credits text from InfoManager's interface data.
 * That data must already be loaded when Start runs. Buttons call the public methods to switch
 * between the menu, settings and credits groups, load a scene behind a progress bar, or open a
 * feedback email. AppFirstLaunched is cleared at the end of Start, which changes how later
 * settings changes start the soundtrack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Menu manager.
/// </summary>
public class MenuManager : MonoBehaviour
{
	public CanvasGroup FadeGrpRef;
	public MediaPlayerCtrl MediaPlayer;
	public MeshRenderer VideoRenderer;
	public CanvasGroup MenuGrp;
	public CanvasGroup TempleImageGrpRef;
	public Image CityMapProgBar;
	public Image TempleMountProgBar;
	public Button QuitButton;
	public Text VersionText;
	public CanvasGroup CreditsGrpRef;
	public Text CreditsText;

	[Header("Intro Video")]
	public float StartDelay = 1;
	public float StartFadeTime = 0.5f;
	public float FadeTime = 1;
	public string VideoPath = "Media/TempleIntro.mp4";
    public bool EditorSkipVidIntro = true;

	[Header("Settings")]
	public CanvasGroup SettingsGrpRef;
    public Toggle MusicToggle;
	public Toggle SoundFXToggle;
	public Toggle GUIVisibleToggle;
	public Toggle InfoMarkersToggle;
	public Toggle ViewControlsToggle;
	public Toggle CompassToggle;

	[Header("Menu")]
	public string MapSceneName = "Map";
	public string TempleMountSceneName = "TempleMount";

	[Header("Credits")]
	public bool CreditsAlphabetical = true;
	public string FeedbackEmail = "feedback@mail.example";
	

	/// <summary>
	/// OnVideoReady is subscribed to two events, so this flag makes sure the fade sequence starts
	/// only once.
	/// </summary>
	private bool _playing;
	private AsyncOperation _loading;

	void OnEnable()
	{
		MediaPlayer.OnReady += OnVideoReady;
        // Adding this event due to a bug in the VideoPlayer, not the cleanest way to do this but the OnReady event doesn't
        // seem to work for iOS anymore.
        MediaPlayer.OnVideoFirstFrameReady += OnVideoReady;
	}

	void OnDisable()
	{
		if (MediaPlayer != null)
		{
			MediaPlayer.OnReady -= OnVideoReady;
            // Adding this event due to a bug in the VideoPlayer, not the cleanest way to do this but the OnReady event doesn't
            // seem to work for iOS anymore.
            MediaPlayer.OnVideoFirstFrameReady -= OnVideoReady;
		}
	}

	// Use this for initialization
	void Start()
	{
		// "F2" gives two decimals; for example 1.5 shows as "1.50".
		VersionText.text = AppManager.Instance.Version.ToString("F2");

		bool launchedBefore = !AppManager.Instance.AppFirstLaunched;

		VideoRenderer.enabled = false;
		// The intro plays only in a player, on the menu's first showing since launch (AppFirstLaunched
		// is not saved), and when EditorSkipVidIntro is off; otherwise the menu shows at once.
		if (!launchedBefore && !Application.isEditor && !EditorSkipVidIntro)
		{
			MenuGrp.alpha = 0;
			TempleImageGrpRef.alpha = 0;
			FadeGrpRef.alpha = 1;

			// Play intro video
			MediaPlayer.Load(VideoPath);
		}
		else
		{
			MenuGrp.alpha = 1;
			TempleImageGrpRef.alpha = 1;
			FadeGrpRef.alpha = 0;
		}

		// Runs while AppFirstLaunched is still set, so OnSettingsChanged starts the soundtrack on
		// first launch.
		LoadSettings();
		LoadCredits();

		AppManager.Instance.AppFirstLaunched = false;

        Resources.UnloadUnusedAssets();
        GC.Collect();
	}

	private void OnVideoReady()
	{
		if (!_playing)
		{
			_playing = true;
			// The duration is converted from milliseconds to seconds; for example 30000 becomes
			// 30.
			float videoTime = MediaPlayer.GetDuration() * 0.001f;
			StartCoroutine(DelayFade(StartDelay, videoTime));
		}
	}

	private IEnumerator DelayFade(float delay, float videoTime)
	{
		yield return new WaitForSeconds(delay);

		MediaPlayer.SeekTo(0);
		MediaPlayer.Play();

		// Wait for video to start playing.
		yield return new WaitForEndOfFrame();

		VideoRenderer.enabled = true;

		Fade(FadeGrpRef, 0, StartFadeTime, string.Empty);

		// The menu starts fading in two seconds before the video ends. For a 30 s video with a 1 s
		// delay this wait is 27 s, since playback began after the delay.
		yield return new WaitForSeconds((videoTime - delay - 2f));

		Fade(MenuGrp, 1, FadeTime, string.Empty);

        yield return new WaitForSeconds(2f);
        
        Fade(TempleImageGrpRef, 1, FadeTime, "OnFadeComplete");
    }

	/// <summary>
	/// The tween starts from the group's current alpha, so a fade picks up from wherever the group
	/// is.
	/// </summary>
	private void Fade(CanvasGroup canvasGrp, float to, float time, string onComplete)
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", canvasGrp.alpha,
            "to", to,
            "time", time,
            "onupdate", (Action<object>)((alpha) =>
            {
                canvasGrp.alpha = (float)alpha;
            }),
            "oncomplete", onComplete
        ));
    }

	/// <summary>
	/// Called when the last fade finishes; it hides and unloads the video once the menu covers it.
	/// </summary>
	private void OnFadeComplete()
	{
		VideoRenderer.enabled = false;
		MediaPlayer.Stop();
		MediaPlayer.UnLoad();
	}

	public void ShowMenu()
	{
		ToggleGrp(MenuGrp, true);
	}

	public void CloseMenu()
	{
		ToggleGrp(MenuGrp, false);
	}

	public void LoadMap()
	{
		MenuGrp.interactable = false;
		StartCoroutine(StartLoad(MapSceneName, CityMapProgBar));
	}

	public void LoadTempleMount()
	{
		MenuGrp.interactable = false;
		StartCoroutine(StartLoad(TempleMountSceneName, TempleMountProgBar));
	}

	/// <summary>
	/// Same loading pattern as the map screen: an editor-only timed fill, and in a player a bar
	/// that follows real progress.
	/// </summary>
	IEnumerator StartLoad(string scene, Image progBar)
	{
		EditorDebug.Log("Loading scene : " + scene);

		if (Application.isEditor)
		{
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0,
				"to", 1,
				"time", 1,
				"onupdate", (Action<object>)((value) => {
					progBar.fillAmount = (float)value;
				}),
				"oncomplete", "OnDoneLoading"
			));
		}

		yield return new WaitForSeconds(0.25f);

		_loading = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Single);
		_loading.allowSceneActivation = true;

		if (!Application.isEditor)
		{
			while (!_loading.isDone && _loading.progress < 0.99f)
			{
				progBar.fillAmount = _loading.progress;
				yield return null;
			}
			progBar.fillAmount = 1;
			yield return new WaitForEndOfFrame();   // Prevents white flickering during scene change.
			OnDoneLoading();
		}
	}

	private void OnDoneLoading()
	{
		_loading.allowSceneActivation = true;
	}

	/// <summary>
	/// Alpha and input are set together so a hidden group cannot catch clicks.
	/// </summary>
	private void ToggleGrp(CanvasGroup grp, bool enabled)
	{
		grp.alpha = (enabled ? 1 : 0);
		grp.interactable = grp.blocksRaycasts = enabled;
	}

	private void StartSoundTrack()
	{
		if (SoundManager.Instance && !SoundManager.Instance.musicMuted && !SoundManager.Instance.allSoundMuted)
		{
			SoundManager.Instance.StopSoundTrack();
			SoundManager.Instance.PlaySoundTrack(SoundManager.Instance.MapIntroSound, 0);
		}
	}

	/// <summary>
	/// Quit Application
	/// </summary>
	public void Quit()
    {
        AppManager.Instance.Quit();
    }

	/// <summary>
	/// Shows the credits.
	/// </summary>
	public void ShowCredits()
	{
		CloseMenu();
		ToggleGrp(CreditsGrpRef, true);
	}

	public void CloseCredits()
	{
		ToggleGrp(CreditsGrpRef, false);
		ShowMenu();
	}

	/// <summary>
	/// Loads the credits text from the JSON file.
	/// </summary>
	private void LoadCredits()
	{
		GuiCredits[] list = InfoManager.Instance.InterfaceData.credits;

		string creditsStr = "<size=35>" + InfoManager.Instance.GetGUIText("title1") + 
							" " + InfoManager.Instance.GetGUIText("title2") + "</size>\n" +
                            "<size=25>" + InfoManager.Instance.GetGUIText("credits") + "</size>" +
							"\n\n\n";

		// Group
		List<string> groupMembers = new List<string>();
		// Each group gives a size-25 heading, then one member per line as "name - title", with " -
		// title" dropped when the title is empty. Members are sorted by that whole string when
		// CreditsAlphabetical is set, so they order by name first. A blank line separates groups
		// but does not follow the last one.
		for (int i = 0; i < list.Length; i++)
		{
			creditsStr += "<size=25>" + list[i].groupname + "</size>\n";

			groupMembers.Clear();

			// Member
			for (int j = 0; j < list[i].team.Length; j++)
			{
				groupMembers.Add(list[i].team[j].name + (list[i].team[j].title.Length > 0 ? " - " + list[i].team[j].title : string.Empty));
			}

			if (CreditsAlphabetical) {
				groupMembers.Sort();
			}

			for (int j = 0; j < groupMembers.Count; j++)
			{
				creditsStr += groupMembers[j] + "\n";
			}

			// Add a line space between groups
			if (i < list.Length - 1) {
				creditsStr += "\n";
			}
		}

		CreditsText.text = creditsStr;
	}

	public void SendFeedbackEmail()
	{
		string title1 = InfoManager.Instance.GetGUIText("title1");
		string title2 = InfoManager.Instance.GetGUIText("title2");

		string subject = title1 + " " + title2 + " " + InfoManager.Instance.GetGUIText("emailsubject");
		string body =	"Device : " + GetPlatformString() + ", " + 
						SystemInfo.operatingSystem + ", " + 
						SystemInfo.deviceType + " " + 
						SystemInfo.deviceModel +
						"\n\n--------------------------------------------\n";
		string message = subject + "\n" + body + "\n" + InfoManager.Instance.GetGUIText("emailbody") + "\n";

		// Subject and body are percent-encoded into the mailto query string.
		string mailto = FeedbackEmail + "?subject=" + EscapeURL(subject) + "&body=" + EscapeURL(message);

		Application.OpenURL("mailto:" + mailto);
	}

	private string EscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	private string GetPlatformString()
	{
		string platform = string.Empty;
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				platform = "Android";
				break;

			case RuntimePlatform.IPhonePlayer:
				platform = "Apple iOS";
				break;

			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
				platform = "Apple MAC";
				break;

			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WindowsEditor:
				platform = "Windows PC";
				break;

			case RuntimePlatform.WebGLPlayer:
				platform = "WebGL";
				break;

			default:
				platform = "Unknown";
				break;
		}

		return platform;
	}


	public void ShowSettings()
	{
		CloseMenu();
		ToggleGrp(SettingsGrpRef, true);
		LoadSettings();
	}

	private void LoadSettings()
	{
		// Each key defaults to 1, so every toggle is on until a value has been saved.
		MusicToggle.isOn = IntToBool(PlayerPrefs.GetInt("VNT_Music", 1));
		SoundFXToggle.isOn = IntToBool(PlayerPrefs.GetInt("VNT_SoundFX", 1));
		GUIVisibleToggle.isOn = IntToBool(PlayerPrefs.GetInt("VNT_GUIVisible", 1));
		InfoMarkersToggle.isOn = IntToBool(PlayerPrefs.GetInt("VNT_HideInfoMarkers", 1));
		ViewControlsToggle.isOn = IntToBool(PlayerPrefs.GetInt("VNT_HideViewControls", 1));
		CompassToggle.isOn = IntToBool(PlayerPrefs.GetInt("VNT_HideCompass", 1));

		OnSettingsChanged();
	}

	public void OnSettingsChanged()
	{
		bool oldMusicMute = SoundManager.Instance.musicMuted;

		SoundManager.Instance.ToggleMuteSoundTrack(!MusicToggle.isOn);
		SoundManager.Instance.ToggleMuteSoundEffects(!SoundFXToggle.isOn);
		AppManager.Instance.GUIVisible = GUIVisibleToggle.isOn;

		bool newMusicMute = SoundManager.Instance.musicMuted;
		// && binds tighter than ||. This reads as: music is now unmuted and its mute state
		// changed, or this is the first launch. Turning music from off to on therefore restarts
		// the soundtrack.
		if (!newMusicMute && oldMusicMute != SoundManager.Instance.musicMuted || AppManager.Instance.AppFirstLaunched)
		{
			StartSoundTrack();
		}

		SaveSettings();
	}

	private void SaveSettings()
	{
		PlayerPrefs.SetInt("VNT_Music", BoolToInt(MusicToggle.isOn));
		PlayerPrefs.SetInt("VNT_SoundFX", BoolToInt(SoundFXToggle.isOn));
		// GUIVisible is saved from AppManager, which was just set from its toggle in
		// OnSettingsChanged.
		PlayerPrefs.SetInt("VNT_GUIVisible", BoolToInt(AppManager.Instance.GUIVisible));
		PlayerPrefs.SetInt("VNT_HideInfoMarkers", BoolToInt(InfoMarkersToggle.isOn));
		PlayerPrefs.SetInt("VNT_HideViewControls", BoolToInt(ViewControlsToggle.isOn));
		PlayerPrefs.SetInt("VNT_HideCompass", BoolToInt(CompassToggle.isOn));
	}

	public void CloseSettings()
	{
		// Settings are applied and saved before the panel is hidden.
		OnSettingsChanged();
		ToggleGrp(SettingsGrpRef, false);
		ShowMenu();
	}

	private bool IntToBool(int value)
	{
		// Only the value 1 reads as true.
		return value == 1;
	}

	private int BoolToInt(bool value)
	{
		return (value ? 1 : 0);
	}
}
