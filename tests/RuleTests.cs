using System;
using System.Collections;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Xunit;

//the rules that the jobs rest on, through the app's own classes in the engine stand-in of this process
public class RuleTests
{
	/// <summary>
	/// AddComponent wakes only active objects, so none of the returned component's lifecycle
	/// methods have run yet.
	/// </summary>
	private static T Inactive<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Finds an instance method of any visibility by name and invokes it. If the name is not found,
	/// GetMethod returns null and the Invoke call throws.
	/// </summary>
	private static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
	}

	/// <summary>
	/// Makes one MediaItem per quality name, with its url built from that name, so "720p" gives
	/// "720p.mp4".
	/// </summary>
	private static MediaItem[] Media(params string[] types)
	{
		return Array.ConvertAll(types, type => new MediaItem { type = type, url = type + ".mp4" });
	}

	[Fact]
	public void StreamChoiceStopsAtTheDefaultQualityAndNeedsTheLowestFirst()
	{
		VideoManager video = Inactive<VideoManager>();
		// Run by hand, since the inactive object gets no OnEnable from the engine.
		Call(video, "OnEnable");
		video.DefaultVideoStreamQuality = VideoManager.VideoStreamQuality._720p;
		// The array is cast to object so it goes as one argument and is not taken as the params
		// array. With 720p as the default and 640p, 720p and 1080p on offer, the choice stops at
		// 720p. Without a 640p entry there is no choice at all. With 1080p as the default, the
		// best on offer, 720p, is chosen.
		Assert.Equal("720p", ((MediaItem)Call(video, "GetVideoStream", (object)Media("640p", "720p", "1080p"))).type);
		Assert.Null(Call(video, "GetVideoStream", (object)Media("720p", "1080p")));
		video.DefaultVideoStreamQuality = VideoManager.VideoStreamQuality._1080p;
		Assert.Equal("720p", ((MediaItem)Call(video, "GetVideoStream", (object)Media("640p", "720p"))).type);

		//a video without media completes at once
		int completed = 0;
		EventManager.EventDelegate<VideoCompleteEvent> onComplete = evt => completed++;
		EventManager.Instance.AddListener(onComplete);
		// The listener is removed and OnDisable is run before the asserts, so a failing assert
		// leaves neither behind on the shared EventManager.
		EventManager.Instance.TriggerEvent(new VideoPlayEvent(new VideoItem { videoID = 2, media = new MediaItem[0] }));
		EventManager.Instance.RemoveListener(onComplete);
		Call(video, "OnDisable");
		Assert.Equal(1, completed);
		Assert.False(video.IsPlaying);
	}

	[Fact]
	public void SpeedCheckRunsOnlyWhenReachable()
	{
		int done = 0;
		EventManager.EventDelegate<CheckInternetSpeedDoneEvent> onDone = evt => done++;
		EventManager.Instance.AddListener(onDone);
		try
		{
			// When the network is not reachable, no check has finished after activation and two
			// seconds of frames, and the quality keeps its Normal value.
			Application.internetReachability = NetworkReachability.NotReachable;
			GameObject go = new GameObject("AppManager");
			go.SetActive(false);
			AppManager app = go.AddComponent<AppManager>();
			// Set while the object is still inactive, so the address is in place before the engine
			// wakes it.
			app.PingAddress = "127.0.0.1";
			go.SetActive(true);
			Engine.Play(2);
			Assert.Equal(0, done);
			Assert.Equal(AppManager.InternetSpeedQuality.Normal, app.SpeedQuality);

			//off the local network the ping decides
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			// The coroutine is driven to its end in a loop, so whatever it yields is passed over
			// without waiting. A ping to the loopback address gives High.
			IEnumerator check = (IEnumerator)Call(app, "CheckInternetSpeed");
			while (check.MoveNext()) { }
			Assert.Equal(1, done);
			Assert.Equal(AppManager.InternetSpeedQuality.High, app.SpeedQuality);
		}
		finally
		{
			// Restored in finally, because reachability and the listener are static and shared
			// with the later tests in this process.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			EventManager.Instance.RemoveListener(onDone);
		}
	}

	[Fact]
	public void QualityLevelFollowsTheFillrateAtTheScreenSize()
	{
		AppManager app = Inactive<AppManager>();
		// The three SystemInfo values are static, so they are saved here and put back in finally.
		int shader = SystemInfo.graphicsShaderLevel, cores = SystemInfo.processorCount, memory = SystemInfo.graphicsMemorySize;
		try
		{
			SystemInfo.graphicsShaderLevel = 5;
			SystemInfo.processorCount = 1;
			SystemInfo.graphicsMemorySize = 64;
			// Shader level 5, one core and 64 of graphics memory give level 0. Shader level 25,
			// four cores and 1024 give level 2.
			Assert.Equal(0, app.DetectQuality());
			SystemInfo.graphicsShaderLevel = 25;
			SystemInfo.processorCount = 4;
			SystemInfo.graphicsMemorySize = 1024;
			Assert.Equal(2, app.DetectQuality());
		}
		finally
		{
			SystemInfo.graphicsShaderLevel = shader;
			SystemInfo.processorCount = cores;
			SystemInfo.graphicsMemorySize = memory;
		}
	}

	[Fact]
	public void IndexOfMatchesIntAndStringFields()
	{
		VideoItem[] videos = { new VideoItem { videoID = 1, title = "a" }, new VideoItem { videoID = 2, title = "b" } };
		// Finds the first element whose named field equals the value. Int and string fields both
		// match, and a missing value or field name gives -1.
		Assert.Equal(1, InfoManager.indexOf(videos, "videoID", 2));
		Assert.Equal(0, InfoManager.indexOf(videos, "title", "a"));
		Assert.Equal(-1, InfoManager.indexOf(videos, "title", "c"));
		Assert.Equal(-1, InfoManager.indexOf(videos, "nofield", "a"));
	}

	[Fact]
	public void InfoDataLoadsTextsAndAnswersMarkerClicks()
	{
		int loaded = 0;
		ShowInfoPopupEvent popup = null;
		EventManager.EventDelegate<InfoLoadedEvent> onLoaded = evt => loaded++;
		EventManager.EventDelegate<ShowInfoPopupEvent> onPopup = evt => popup = evt;
		EventManager.Instance.AddListener(onLoaded);
		EventManager.Instance.AddListener(onPopup);
		InfoManager info = Inactive<InfoManager>();
		// Scenes.Json supplies the text assets. Start is called directly because the object is
		// inactive, and it raises exactly one InfoLoadedEvent.
		info.InterfaceJsonFile = Scenes.Json("Interface.json");
		info.VideoJsonFile = Scenes.Json("Videos.json");
		info.Start();
		Assert.Equal(1, loaded);
		Assert.Equal("City", info.GetGUIText("title1"));
		Assert.Equal("Wall", info.GetViewPointText("2"));
		Assert.Equal("City Point 1", info.GetLabelText("citypoint1"));
		Assert.Equal("Temple Mount", info.GetTitleText("templemount"));
		// A key without text returns the placeholder rather than null.
		Assert.Equal("!TEXT MISSING!", info.GetGUIText("none"));

		InfoMarker marker = Inactive<InfoMarker>();
		marker.MarkerId = "none";
		// An unknown marker id raises no popup event.
		marker.OnClick();
		Assert.Null(popup);
		marker.MarkerId = "info2";
		marker.OnClick();
		// Teardown comes before the asserts, so a failing assert leaves no listener on the shared
		// EventManager.
		info.OnDestroy();
		EventManager.Instance.RemoveListener(onLoaded);
		EventManager.Instance.RemoveListener(onPopup);
		Assert.Equal("The Wall", popup.Info.title);
		// The popup for info2 carries its text but no video.
		Assert.Null(popup.Video);
	}

	[Fact]
	public void MarkerIsVisibleInRangeAndNotBehindACollider()
	{
		// The camera object is tagged Player and has its own collider around the origin. Under the
		// stub's raycast, a ray that starts inside that box does not hit it.
		GameObject camera = new GameObject("Camera");
		camera.tag = "Player";
		camera.AddComponent<Camera>();
		camera.AddComponent<Collider>().bounds = new Bounds(Vector3.zero, new Vector3(1, 2, 1));
		MarkerLocation location = new GameObject("Marker").AddComponent<MarkerLocation>();
		MeshRenderer mesh = new GameObject("Mesh").AddComponent<MeshRenderer>();
		mesh.gameObject.AddComponent<MarkerLocationMesh>().MarkerLocationRef = location;
		location.RendererRef = mesh;
		// The setter sends nothing when the value is unchanged, so setting false and then true
		// makes each call send OnBecameVisible again with the mesh at its new distance.
		Func<float, bool> seenAt = distance => {
			mesh.isVisible = false;
			mesh.transform.position = new Vector3(0, 0, distance);
			mesh.isVisible = true;
			return location.IsVisible;
		};
		// Along the z axis, a 3D marker at 5 is too near and at 400 too far, while at 50 it is
		// seen. A marker that is not 3D is seen at 5 as well.
		Assert.False(seenAt(5));
		Assert.True(seenAt(50));
		Assert.False(seenAt(400));
		location.Is3D = false;
		Assert.True(seenAt(5));
		location.Is3D = true;
		GameObject wall = new GameObject("Wall");
		// The wall's box spans z from 24.5 to 25.5 and 10 units across, so it stands between the
		// origin and the mesh at 50 and the marker is hidden.
		wall.AddComponent<Collider>().bounds = new Bounds(new Vector3(0, 0, 25), new Vector3(10, 10, 1));
		Assert.False(seenAt(50));
		// The objects are destroyed and a frame is run, so they do not linger in the engine's
		// object list, which Camera.main and Physics.Raycast scan in later tests.
		UnityEngine.Object.Destroy(camera);
		UnityEngine.Object.Destroy(wall);
		UnityEngine.Object.Destroy(location.gameObject);
		UnityEngine.Object.Destroy(mesh.gameObject);
		Engine.Frame();
	}

	[Fact]
	public void EventsReachTheListenersOfTheirClassUntilRemoved()
	{
		int heard = -1, moves = 0;
		EventManager.EventDelegate<ViewPointClickEvent> onClick = evt => heard = evt.Index;
		EventManager.EventDelegate<ViewPointMoveEvent> onMove = evt => moves++;
		EventManager.Instance.AddListener(onClick);
		EventManager.Instance.AddListener(onMove);
		// The move listener is added twice, yet one trigger counts one move, and a single
		// RemoveListener is enough to silence it below.
		EventManager.Instance.AddListener(onMove);
		// A click event reaches only the click listener, so moves stays at 0.
		EventManager.Instance.TriggerEvent(new ViewPointClickEvent(2));
		Assert.Equal(2, heard);
		Assert.Equal(0, moves);
		EventManager.Instance.TriggerEvent(new ViewPointMoveEvent(new ViewPoint()));
		Assert.Equal(1, moves);
		EventManager.Instance.RemoveListener(onClick);
		EventManager.Instance.RemoveListener(onMove);
		EventManager.Instance.TriggerEvent(new ViewPointClickEvent(1));
		EventManager.Instance.TriggerEvent(new ViewPointMoveEvent(new ViewPoint()));
		Assert.Equal(2, heard);
		Assert.Equal(1, moves);
	}

	[Fact]
	public void TransitionDestroysTheScreenshotWhenCleared()
	{
		CityPointManager cityPoints = Inactive<CityPointManager>();
		Texture2D screenshot = new Texture2D(4, 4);
		// A screenshot is handed over, then the fade ends with false, and after one frame the
		// texture is destroyed.
		Call(cityPoints, "OnTakeScreenshotComplete", new TakeScreenshotCompleteEvent(screenshot));
		Call(cityPoints, "OnTransitionFadeComplete", false);
		Engine.Frame();
		// Compared with == because the engine's == treats a destroyed object as null, while
		// Assert.Null would see the live reference.
		Assert.True(screenshot == null);
	}

	[Fact]
	public void SoundEffectsArePooledLoopedFadedAndMuted()
	{
		// The prefab is inactive, so its AudioSource is not woken. The pool and the manager stay
		// on an inactive object until their fields are set, and then one SetActive wakes them.
		GameObject prefab = new GameObject("FX");
		prefab.AddComponent<AudioSource>();
		prefab.SetActive(false);
		GameObject go = new GameObject("Sound");
		go.SetActive(false);
		SpawnPool pool = go.AddComponent<SpawnPool>();
		SoundManager sound = go.AddComponent<SoundManager>();
		sound.soundTrackAudioSource = go.AddComponent<AudioSource>();
		sound.soundFXSpawn = prefab;
		sound.soundFXSpawnPool = pool;
		go.SetActive(true);
		// Both clips last 0.5 s, so after 1.2 s the one-shot and random sounds have ended and only
		// the loop is still spawned, at 0.75 volume after a fade-in from 0.
		AudioClip shortClip = new AudioClip { name = "short", length = 0.5f }, otherClip = new AudioClip { name = "other", length = 0.5f };

		sound.PlaySoundTrack(shortClip);
		Assert.True(sound.soundTrackAudioSource.isPlaying && sound.soundTrackAudioSource.loop);
		AudioSource oneShot = sound.PlaySound(shortClip);
		AudioSource loop = sound.PlaySound(shortClip, loop: true, fadeIn: true);
		Assert.Equal(0, loop.volume);
		Assert.Contains(sound.PlayRandomSound(new[] { shortClip, otherClip }).clip, new[] { shortClip, otherClip });
		Engine.Play(1.2f);
		Assert.False(oneShot.gameObject.activeSelf);
		Assert.True(loop.gameObject.activeSelf);
		Assert.Equal(0.75f, loop.volume, 3);
		Assert.Equal(1, pool.Count);

		// After the loop fades out for another 1.2 s, its volume is 0 and its object inactive. The
		// next sound then reuses the first pooled source.
		sound.DeSpawnLoopSound(loop, true);
		Engine.Play(1.2f);
		Assert.Equal(0, loop.volume);
		Assert.False(loop.gameObject.activeSelf);
		Assert.Same(oneShot, sound.PlaySound(shortClip));

		// Muting sound effects mutes the sources already there, refuses new sounds with null and
		// leaves nothing spawned. A muted soundtrack does not start.
		sound.ToggleMuteSoundEffects(true);
		Assert.True(oneShot.mute);
		Assert.Null(sound.PlaySound(shortClip));
		Assert.Equal(0, pool.Count);
		sound.ToggleMuteSoundTrack(true);
		sound.PlaySoundTrack(otherClip);
		Assert.False(sound.soundTrackAudioSource.isPlaying);
	}

	[Fact]
	public void MonoSingletonKeepsThePersistentInstanceAndRemovesDuplicates()
	{
		VideoManager[] made = new VideoManager[2];
		int loads = 0;
		// Each load of this scene builds a persistent VideoManager. The copy from the second load
		// is destroyed, so it compares equal to null, and Instance keeps the first.
		Engine.AddScene("Duplicates", 9, () => {
			made[loads] = new GameObject("VideoManager").AddComponent<VideoManager>();
			made[loads].persistent = true;
			made[loads++].VideoStreamQualitySettings = new VideoStreamQualitySetting[0];
		});
		Engine.LoadScene("Duplicates", UnityEngine.SceneManagement.LoadSceneMode.Single);
		Engine.Play(0.1f);
		Engine.LoadScene("Duplicates", UnityEngine.SceneManagement.LoadSceneMode.Single);
		Engine.Play(0.1f);
		Assert.True(made[0] != null && made[1] == null);
		Assert.Same(made[0], VideoManager.Instance);

		//one that is not kept: read before its Awake on the first load, rebuilt by the second
		CityPointManager[] points = new CityPointManager[2];
		int builds = 0;
		Engine.AddScene("Reload", 10, () => {
			points[builds] = new GameObject("CityPointManager").AddComponent<CityPointManager>();
			if (builds++ == 0) Assert.Same(points[0], CityPointManager.Instance);
		});
		for (int i = 0; i < 2; i++)
		{
			Engine.LoadScene("Reload", UnityEngine.SceneManagement.LoadSceneMode.Single);
			Engine.Play(0.1f);
			// Each load leaves its own new manager alive as Instance, because the earlier one is
			// not kept.
			Assert.True(points[i] != null);
			Assert.Same(points[i], CityPointManager.Instance);
		}
	}
}
