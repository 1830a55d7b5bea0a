/*
 * Each test starts the example as a separate process through App, types a list of commands and
 * checks the printed answers. r[0] holds the start-up output, and r[i] holds the output of the
 * i-th command, which begins with that command's own text. Tests that check saved settings pass
 * their own folder to RunIn, so they can read PlayerPrefs.txt or start a second run from it. The
 * tests run one at a time, as the assembly attribute in App.cs requires.
 */
using System.IO;
using Xunit;

//one short test a job, through the example's scenes and the commands that a user types
public class JobTests
{
	[Fact]
	public void StartUpPicksTheDeviceQualityLevel()
	{
		// Answer 0 is what the app printed before it read any command, so quality detection
		// happens at start-up. Answer 1 belongs to "show AppManager".
		string[] r = App.Run("show AppManager");
		Assert.Contains("Detected device quality level : 3", r[0]);
		Assert.Contains("TargetFrameRate=60", r[1]);
	}

	[Fact]
	public void SpeedCheckSetsTheSpeedAndTheStreamQuality()
	{
		// The speed check reports during the 1.5-second wait, so its line lands in the answer to
		// "wait 1.5". The chosen 1080p stream and the High speed show in the two later answers.
		string[] r = App.Run("wait 1.5", "show VideoManager", "show AppManager");
		Assert.Contains("Checked Internet Speed : High : ReachableViaLocalAreaNetwork", r[1]);
		Assert.Contains("DefaultVideoStreamQuality=_1080p", r[2]);
		Assert.Contains("SpeedQuality=High", r[3]);
	}

	[Fact]
	public void EscapeAndTheQuitButtonQuitAndSaveTheSettings()
	{
		// Each run gets its own folder, so the PlayerPrefs.txt read below is the one that this run
		// wrote.
		string folder = App.NewFolder();
		string[] r = App.RunIn(folder, "click MenuManager ShowSettings", "toggle MusicToggle", "click MenuManager CloseSettings", "key Escape", "wait 0.1", "show AppManager");
		// An empty answer means the process ended before printing it, because RunIn fills answers
		// that have no prompt of their own with "". Escape therefore closed the app, and the file
		// shows that the changed setting was written.
		Assert.Equal("", r[6]);
		Assert.Contains("VNT_Music=0", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));

		folder = App.NewFolder();
		// The same check for the Quit button, this time with the SoundFX setting, so both saved
		// keys are covered.
		r = App.RunIn(folder, "click MenuManager ShowSettings", "toggle SoundFXToggle", "click MenuManager CloseSettings", "click MenuManager Quit", "show AppManager");
		Assert.Equal("", r[5]);
		Assert.Contains("VNT_SoundFX=0", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));
	}

	[Fact]
	public void IntroVideoFadesInThenTheMenuAndTheTempleImageFollow()
	{
		// The waits add up, so the menu checks come at 1 s, the second group at 29.5 s and the
		// last group at 32.5 s after start.
		string[] r = App.Run("show VersionText", "wait 1", "show MenuGrp", "show Fade", "wait 28.5", "show MenuGrp", "show TempleImage", "show VideoScreen", "wait 3", "show TempleImage", "show VideoScreen");
		Assert.Contains("MediaPlayerCtrl load : Media/TempleIntro.mp4", r[0]);
		Assert.Contains("text=\"1.00\"", r[1]);
		// The space after the value keeps "alpha=0 " from matching a partial fade such as
		// "alpha=0.5".
		Assert.Contains("alpha=0 ", r[3]);
		Assert.Contains("alpha=1 ", r[4]);
		Assert.Contains("alpha=1 ", r[6]);
		Assert.Contains("alpha=0 ", r[7]);
		Assert.Contains("enabled=True", r[8]);
		Assert.Contains("MediaPlayerCtrl unload", r[9]);
		Assert.Contains("alpha=1 ", r[10]);
		Assert.Contains("enabled=False", r[11]);
	}

	[Fact]
	public void MenuLoadsTheMap()
	{
		// Answer 4 shows that MenuManager is gone once the map scene has loaded.
		string[] r = App.Run("click MenuManager LoadMap", "wait 1", "show MapManager", "show MenuManager");
		Assert.Contains("Loading scene : Map", r[1]);
		Assert.Contains("MapManager (active)", r[3]);
		Assert.Contains("no object MenuManager", r[4]);
	}

	[Fact]
	public void CreditsAreGroupedAndSorted()
	{
		// r[1] is the click. r[2] holds the credits text, with the groups under sized headers and
		// the names in order within each group. The credits panel shows, and the menu under it
		// stops taking input.
		string[] r = App.Run("click MenuManager ShowCredits", "show CreditsText", "show Credits", "show MenuGrp");
		Assert.Contains("text=\"<size=35>City Tour</size>\n<size=25>Credits</size>\n\n\n<size=25>Development</size>\nAda Stone - Lead\nSam Rivers - Programmer\n\n<size=25>Content</size>\nEli Brook - Photography\nNoa Field\n\"", r[2]);
		Assert.Contains("alpha=1 ", r[3]);
		Assert.Contains("interactable=False", r[4]);
	}

	[Fact]
	public void FeedbackMailOpensAMailtoUrl()
	{
		string[] r = App.Run("click MenuManager SendFeedbackEmail");
		// The body is percent-encoded, with %20 for a space and %0A for a line break. It is
		// checked in two pieces around the device model text, and the second piece ends with the
		// newline printed after the URL.
		Assert.Contains("OpenURL: mailto:feedback@mail.example?subject=City%20Tour%20Feedback&body=City%20Tour%20Feedback%0ADevice%20%3A%20Unknown%2C%20", r[1]);
		Assert.Contains("Desktop%20Stand-in%20device%0A%0A--------------------------------------------%0A%0AWrite%20your%20feedback%20here.%0A\n", r[1]);
	}

	[Fact]
	public void SettingsAreAppliedSavedAndLoaded()
	{
		string folder = App.NewFolder();
		// This first run starts from a fresh folder. The menu soundtrack plays at start, and then
		// the settings panel turns the music off and hides the GUI.
		string[] r = App.RunIn(folder, "show SoundManager", "click MenuManager ShowSettings", "toggle MusicToggle", "toggle GUIVisibleToggle", "click MenuManager CloseSettings", "show SoundManager", "show AppManager", "show MenuGrp");
		Assert.Contains("clip=MapIntro", r[1]);
		Assert.Contains("isPlaying=True", r[1]);
		Assert.Contains("musicMuted=True", r[6]);
		Assert.Contains("mute=True", r[6]);
		Assert.Contains("GUIVisible=False", r[7]);
		// The menu group stays shown and usable after the settings close, even with the GUI
		// setting off.
		Assert.Contains("alpha=1 interactable=True", r[8]);

		//music off at launch: no soundtrack until it is turned back on
		r = App.RunIn(folder, "show MusicToggle", "show SoundManager", "click MenuManager ShowSettings", "toggle MusicToggle", "click MenuManager CloseSettings", "show SoundManager");
		// The same folder is used, so this run starts from the settings saved above.
		Assert.Contains("isOn=False", r[1]);
		Assert.Contains("isPlaying=False", r[2]);
		Assert.Contains("isPlaying=True", r[6]);
	}

	[Fact]
	public void InfoMarkerClickShowsThePopupWithItsVideo()
	{
		string[] r = App.Run("click MenuManager LoadTempleMount", "wait 1", "click InfoMarker OnClick");
		// The click's answer, r[3], carries both the handled marker id and the popup line.
		Assert.Contains("OnInfoMarkerClicked : info1", r[3]);
		Assert.Contains("Info popup : The Court : The Court", r[3]);
	}

	[Fact]
	public void VideoMarkerClickPlaysTheStreamUntilResume()
	{
		// The answer to "resume" (r[6]) carries the completion, after which the manager no longer
		// reports playing.
		string[] r = App.Run("click MenuManager LoadTempleMount", "wait 1", "click VideoMarker OnClick", "show VideoManager", "pause", "resume", "show VideoManager");
		Assert.Contains("Playing video : 1 : 1080p : Media/Court_1080p.mp4", r[3]);
		Assert.Contains("IsPlaying=True", r[4]);
		Assert.Contains("Video complete", r[6]);
		Assert.Contains("IsPlaying=False", r[7]);
	}

	[Fact]
	public void ViewPointsListMoveAndLockTheView()
	{
		// r[3] and r[4] label two buttons, r[5] to r[7] open the panel, and r[8] to r[10] move to
		// view point 1. r[11] to r[19] move to view point 3 and check the view both during and
		// after the move.
		string[] r = App.Run("click MenuManager LoadTempleMount", "wait 1", "show GUIViewPoint1", "show GUIViewPoint3",
			"click ViewPointManager Open", "show ViewPointPanel", "show SoundFX1", "click GUIViewPoint1 OnClick", "wait 1.5", "show TouchPopup",
			"click ViewPointManager Open", "click GUIViewPoint3 OnClick", "show ViewPointManager", "show LockedIcon", "show Cloth",
			"wait 1.5", "show TouchPopup", "show Cloth", "show SoundFX1");
		Assert.Contains("text=\"Gate\"", r[3]);
		// The button named with 3 carries ViewPointIndex=2.
		Assert.Contains("ViewPointIndex=2", r[4]);
		Assert.Contains("text=\"Wall\"", r[4]);
		Assert.Contains("Parameters={Opened:True}", r[6]);
		Assert.Contains("clip=ScrollOpen", r[7]);
		Assert.Contains("alpha=0 ", r[10]);
		// Right after the click the panel is closed, the lock icon is on and the cloth is off
		// while the move runs. After the 1.5-second wait the popup and the cloth are back, and the
		// pooled sound effect has gone inactive.
		Assert.Contains("IsOpened=False", r[13]);
		Assert.Contains("enabled=True", r[14]);
		Assert.Contains("Cloth: enabled=False", r[15]);
		Assert.Contains("alpha=1 ", r[17]);
		Assert.Contains("Cloth: enabled=True", r[18]);
		Assert.Contains("SoundFX1 (inactive)", r[19]);
	}

	[Fact]
	public void CityPointMarkerMovesToTheCityPoint()
	{
		string[] r = App.Run("click MenuManager LoadTempleMount", "wait 1", "click CityPointMarker OnClick", "wait 0.5", "show InfoMarker", "wait 2", "show InfoMarker", "show VideoMarker", "click CityPointMarker OnClick", "wait 3", "show InfoMarker");
		// An answer equal to the command's own text means nothing was printed. For half a second
		// after the click no load is logged, and the old InfoMarker is still there.
		Assert.Equal("wait 0.5", r[4]);
		Assert.Contains("InfoMarker (active)", r[5]);
		// The load first clears to an empty scene and then adds the city point scene on top, which
		// leaves the temple scene's InfoMarker gone.
		Assert.Contains("Loading citypoint : CityPoint1\nLoading empty scene\nLoading citypoint scene additively : CityPoint1\nDone loading citypoint : CityPoint1", r[6]);
		Assert.Contains("no object InfoMarker", r[7]);
		Assert.Contains("MarkerId=\"2\"", r[8]);
		// Clicking the new scene's marker loads the temple scene back, and its InfoMarker returns.
		Assert.Contains("Done loading citypoint : TempleMount", r[10]);
		Assert.Contains("InfoMarker (active)", r[11]);
	}

	[Fact]
	public void MapButtonsFadeInInTurnAndLoadTheirScene()
	{
		string[] r = App.Run("click MenuManager LoadMap", "wait 0.9", "show MapPointTempleMount", "show MapPointCityPoint1", "wait 1", "show MapPointCityPoint1",
			"click MapPointCityPoint1 OnClick", "click MapPointTempleMount OnClick", "show MapPointTempleMount", "wait 1", "show CityPointMarker");
		// At 0.9 s the first map button is mid-fade, with an alpha neither 0 nor 1, while the
		// second has not begun. At 1.9 s the second is fully shown.
		Assert.DoesNotContain("CanvasGroup: alpha=0 ", r[3]);
		Assert.DoesNotContain("CanvasGroup: alpha=1 ", r[3]);
		Assert.Contains("CanvasGroup: alpha=0 ", r[4]);
		Assert.Contains("CanvasGroup: alpha=1 ", r[6]);
		Assert.Contains("Loading scene : CityPoint1", r[7]);
		// While the first scene loads, a second click prints nothing, and that button reports
		// itself disabled.
		Assert.Equal("click MapPointTempleMount OnClick", r[8]);
		Assert.Contains("IsEnabled=False", r[9]);
		// In the loaded scene, the city point marker names TempleMount as its city point.
		Assert.Contains("CityPoint=TempleMount", r[11]);
	}

	[Fact]
	public void MarkersBehindAColliderAreHidden()
	{
		string[] r = App.Run("click MenuManager LoadTempleMount", "wait 1", "show InfoMarker", "show VideoMarker", "show CityPointMarker");
		// In the temple scene the info marker is seen, while the video marker sits behind a
		// collider. The city point marker's type is City.
		Assert.Contains("IsVisible=True", r[3]);
		Assert.Contains("IsVisible=False", r[4]);
		Assert.Contains("PointType=City", r[5]);
	}

	[Fact]
	public void BlinkImagePlatformEnabledAndPersistentManagers()
	{
		string[] r = App.Run("click MenuManager LoadMap", "wait 2", "show MapPointTempleMount", "wait 0.5", "show MapPointTempleMount",
			"show AppManager", "show SoundManager", "show CityPointManager", "click MapPointTempleMount OnClick", "wait 1", "show PlatformEnabled");
		// Each answer is cut from "color=" on, so only the colour values are compared. Half a
		// second apart, at 2 s and 2.5 s, the blinking image has changed.
		string alpha1 = r[3].Substring(r[3].IndexOf("color=")), alpha2 = r[5].Substring(r[5].IndexOf("color="));
		Assert.NotEqual(alpha1, alpha2);
		// The three managers are still active on the map after the menu scene is gone. The
		// platform object of the loaded temple scene starts inactive.
		Assert.Contains("AppManager (active)", r[6]);
		Assert.Contains("SoundManager (active)", r[7]);
		Assert.Contains("CityPointManager (active)", r[8]);
		Assert.Contains("PlatformEnabled (inactive)", r[11]);
	}
}
