//the app's scenes built in code, as the scene files would build them, with each field that the scripts read set
using System.IO;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		// These indexes must match the SceneIndex values written into the SceneList fields below
		// (TempleMount 2, CityPoint1 4), since a load by index finds its scene only through them;
		// EmptyScene builds nothing.
		Engine.AddScene("Menu", 0, Menu);
		Engine.AddScene("Map", 1, Map);
		Engine.AddScene("TempleMount", 2, TempleMount);
		Engine.AddScene("EmptyScene", 3, () => { });
		Engine.AddScene("CityPoint1", 4, CityPoint1);
	}

	private static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	public static TextAsset Json(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Json", file)));
	}

	/// <summary>
	/// A clip carries only a name and a length in seconds, for example 90 for the map intro.
	/// </summary>
	private static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	private static CanvasGroup Group(string name, float alpha)
	{
		CanvasGroup group = Make<CanvasGroup>(name);
		group.alpha = alpha;
		return group;
	}

	//the persistent managers, then the menu
	private static void Menu()
	{
		// The managers below are built only in Menu and are flagged persistent; PingAddress is the
		// loopback address, so the ping never leaves this machine.
		AppManager app = Make<AppManager>("AppManager");
		app.persistent = true;
		app.PingAddress = "127.0.0.1";

		InfoManager info = Make<InfoManager>("InfoManager");
		info.persistent = true;
		info.InterfaceJsonFile = Json("Interface.json");
		info.VideoJsonFile = Json("Videos.json");

		// The sound effect template is left inactive so the scene build doesn't wake it, and it is
		// kept with DontDestroyOnLoad so it outlives later scene loads while the pool still copies
		// it.
		GameObject soundFX = new GameObject("SoundFX");
		soundFX.AddComponent<AudioSource>();
		soundFX.SetActive(false);
		Object.DontDestroyOnLoad(soundFX);
		GameObject soundObject = new GameObject("SoundManager");
		AudioSource soundTrack = soundObject.AddComponent<AudioSource>();
		// The pool sits on the SoundManager's own object and spawns copies of SoundFX, and each
		// copy is activated when it is spawned.
		SpawnPool soundPool = soundObject.AddComponent<SpawnPool>();
		soundPool.prefabs.Add(soundFX);
		SoundManager sound = soundObject.AddComponent<SoundManager>();
		sound.persistent = true;
		sound.soundTrackAudioSource = soundTrack;
		sound.soundFXSpawn = soundFX;
		sound.soundFXSpawnPool = soundPool;
		sound.MapIntroSound = Clip("MapIntro", 90);
		sound.ScrollOpenSound = Clip("ScrollOpen", 0.5f);
		sound.ScrollCloseSound = Clip("ScrollClose", 0.5f);

		VideoManager video = Make<VideoManager>("VideoManager");
		video.persistent = true;
		video.DefaultVideoStreamQuality = VideoManager.VideoStreamQuality._640p;
		// Each internet speed gets one stream quality: 1080p for High, 720p for Normal and 640p
		// for Low, with 640p also set as the default.
		video.VideoStreamQualitySettings = new[] {
			new VideoStreamQualitySetting { InternetSpeedQuality = AppManager.InternetSpeedQuality.High, VideoStreamQuality = VideoManager.VideoStreamQuality._1080p },
			new VideoStreamQualitySetting { InternetSpeedQuality = AppManager.InternetSpeedQuality.Normal, VideoStreamQuality = VideoManager.VideoStreamQuality._720p },
			new VideoStreamQualitySetting { InternetSpeedQuality = AppManager.InternetSpeedQuality.Low, VideoStreamQuality = VideoManager.VideoStreamQuality._640p }
		};

		CityPointManager cityPoints = Make<CityPointManager>("CityPointManager");
		cityPoints.persistent = true;
		cityPoints.loadingIcon = new Texture2D(64, 64);
		cityPoints.cityPoints = new[] { new SceneList { SceneName = "TempleMount", SceneIndex = 2 }, new SceneList { SceneName = "CityPoint1", SceneIndex = 4 } };
		// ScreenshotCapture shares the CityPointManager object and answers each
		// TakeScreenshotEvent with a TakeScreenshotCompleteEvent once that frame has rendered.
		cityPoints.gameObject.AddComponent<ScreenshotCapture>();

		MenuManager menu = Make<MenuManager>("MenuManager");
		// Fade, Credits and Settings start transparent at alpha 0, while MenuGrp and TempleImage
		// start fully shown at alpha 1.
		menu.FadeGrpRef = Group("Fade", 0);
		menu.MediaPlayer = Make<MediaPlayerCtrl>("MediaPlayer");
		menu.VideoRenderer = Make<MeshRenderer>("VideoScreen");
		menu.MenuGrp = Group("MenuGrp", 1);
		menu.TempleImageGrpRef = Group("TempleImage", 1);
		menu.CityMapProgBar = Make<Image>("CityMapProgBar");
		menu.TempleMountProgBar = Make<Image>("TempleMountProgBar");
		menu.CityMapProgBar.fillAmount = menu.TempleMountProgBar.fillAmount = 0;
		menu.QuitButton = Make<Button>("QuitButton");
		menu.VersionText = Make<Text>("VersionText");
		menu.CreditsGrpRef = Group("Credits", 0);
		menu.CreditsText = Make<Text>("CreditsText");
		menu.EditorSkipVidIntro = false;
		menu.SettingsGrpRef = Group("Settings", 0);
		menu.MusicToggle = Make<Toggle>("MusicToggle");
		menu.SoundFXToggle = Make<Toggle>("SoundFXToggle");
		menu.GUIVisibleToggle = Make<Toggle>("GUIVisibleToggle");
		menu.InfoMarkersToggle = Make<Toggle>("InfoMarkersToggle");
		menu.ViewControlsToggle = Make<Toggle>("ViewControlsToggle");
		menu.CompassToggle = Make<Toggle>("CompassToggle");
	}

	//the map buttons, listed from the lowest up as the editor sorts them
	private static void Map()
	{
		MapManager map = Make<MapManager>("MapManager");
		// The heights passed below, 100 for TempleMount and 300 for CityPoint1, match this order.
		map.MapButtons = new[] {
			MapButton("MapPointTempleMount", 100, "TempleMount", 2),
			MapButton("MapPointCityPoint1", 300, "CityPoint1", 4)
		};
	}

	private static MapPointButton MapButton(string name, float height, string scene, int index)
	{
		// Each button starts invisible at alpha 0 until Show fades it in, and the Image on the
		// button's own object is the one that its UIBlinkImage drives.
		MapPointButton button = Make<MapPointButton>(name);
		button.transform.position = new Vector3(0, height, 0);
		button.LoadCityPoint = new SceneList { SceneName = scene, SceneIndex = index };
		button.CanvasGrpRef = button.gameObject.AddComponent<CanvasGroup>();
		button.CanvasGrpRef.alpha = 0;
		button.BlinkImageRef = button.gameObject.AddComponent<UIBlinkImage>();
		button.BlinkImageRef.ImageRef = button.gameObject.AddComponent<Image>();
		return button;
	}

	//the player's camera, which the markers look for
	private static void Player()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "Player";
		camera.AddComponent<Camera>();
		// The player's collider is a box 1 wide, 2 tall and 1 deep, centred on the origin.
		camera.AddComponent<Collider>().bounds = new Bounds(Vector3.zero, new Vector3(1, 2, 1));
	}

	private static MarkerLocation Marker(MonoBehaviour marker, Vector3 position)
	{
		// The marker's object gets the MarkerLocation, and a separate mesh object at the given
		// position gets a 1 unit box; the mesh is marked visible so that every frame
		// OnWillRenderObject is sent to its object, and MarkerLocationMesh links that object back
		// to the location.
		MarkerLocation location = marker.gameObject.AddComponent<MarkerLocation>();
		MeshRenderer mesh = Make<MeshRenderer>(marker.name + "Mesh");
		mesh.transform.position = position;
		mesh.bounds = new Bounds(position, new Vector3(1, 1, 1));
		mesh.isVisible = true;
		mesh.gameObject.AddComponent<MarkerLocationMesh>().MarkerLocationRef = location;
		location.RendererRef = mesh;
		return location;
	}

	private static void CityPointMarker(string scene, int index)
	{
		// MarkerLocationRef must be set before the marker's Awake runs, since Awake writes the
		// point type into it; the marker stands 50 units along z.
		CityPointMarker cityPoint = Make<CityPointMarker>("CityPointMarker");
		cityPoint.CityPoint = new SceneList { SceneName = scene, SceneIndex = index };
		cityPoint.MarkerLocationRef = Marker(cityPoint, new Vector3(0, 0, 50));
	}

	private static void VideoMarker(string id, Vector3 position)
	{
		VideoMarker videoMarker = Make<VideoMarker>("VideoMarker");
		videoMarker.MarkerId = id;
		Marker(videoMarker, position);
	}

	private static void TempleMount()
	{
		Player();

		ViewPointManager viewPoints = Make<ViewPointManager>("ViewPointManager");
		viewPoints.LockedIcon = Make<Image>("LockedIcon");
		viewPoints.LockedIcon.enabled = false;
		viewPoints.TouchPopupFade = Make<Fade>("TouchPopup");
		viewPoints.TouchPopupFade.CanvasGrpRef = viewPoints.TouchPopupFade.gameObject.AddComponent<CanvasGroup>();
		viewPoints.TouchPopupFade.CanvasGrpRef.alpha = 0;
		viewPoints.TouchPopupFade.FadeInOnStart = viewPoints.TouchPopupFade.FadeOutOnStart = false;
		viewPoints.PanelAnimator = Make<Animator>("ViewPointPanel");
		viewPoints.ViewPointSpawnPool = Make<SpawnPool>("ViewPointList");
		// The list item template is inactive, so it is neither woken nor shown; the pool names its
		// copies GUIViewPoint1, GUIViewPoint2 and so on.
		GUIViewPoint item = Make<GUIViewPoint>("GUIViewPoint");
		item.TextRef = item.gameObject.AddComponent<Text>();
		item.gameObject.SetActive(false);
		viewPoints.ViewPointSpawnPool.prefabs.Add(item.gameObject);
		viewPoints.ViewPoints = new ViewPoint[3];
		// This gives three viewpoints at x = 0, 10 and 20, and the last one, index 2, can neither
		// move nor rotate.
		for (int i = 0; i < 3; i++)
		{
			GameObject location = new GameObject("ViewPoint" + i);
			location.transform.position = new Vector3(i * 10, 0, 0);
			viewPoints.ViewPoints[i] = new ViewPoint { ViewPointLocation = location.transform, CanMove = i != 2, CanRotate = i != 2 };
		}

		InteractiveCloth cloth = Make<InteractiveCloth>("Cloth");
		cloth.ClothRef = cloth.gameObject.AddComponent<Cloth>();

		CityPointMarker("CityPoint1", 4);

		InfoMarker infoMarker = Make<InfoMarker>("InfoMarker");
		infoMarker.MarkerId = "info1";
		Marker(infoMarker, new Vector3(50, 0, 0));

		VideoMarker("1", new Vector3(0, 0, -50));
		// The wall is a 10 by 10 by 1 box at z = -25, on the line from the origin to the video
		// marker at z = -50, so seen from the origin that marker stands behind it.
		Make<Collider>("Wall").bounds = new Bounds(new Vector3(0, 0, -25), new Vector3(10, 10, 1));

		// Application.platform defaults to LinuxPlayer here, so the entry for the running platform
		// is the LinuxPlayer one, which is set to disabled.
		Make<PlatformEnabled>("PlatformEnabled").Settings = new[] {
			new PlatformSetting { Platform = RuntimePlatform.Android, IsEnabled = true },
			new PlatformSetting { Platform = RuntimePlatform.LinuxPlayer, IsEnabled = false }
		};
	}

	private static void CityPoint1()
	{
		Player();

		CityPointMarker("TempleMount", 2);

		VideoMarker("2", new Vector3(50, 0, 0));
	}
}
