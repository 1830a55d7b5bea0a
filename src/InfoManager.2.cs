/*
 * Loads the video list and interface text from JSON, answers marker clicks with the matching
 * records, and serves interface strings by id. Start deserializes both TextAssets into _videoData
 * and _interfaceData, then raises InfoLoadedEvent so listeners know both are filled. The click
 * handlers look records up through indexOf and pass them on as VideoPlayEvent or
 * ShowInfoPopupEvent. A second route downloads video JSON text, writes it to _videoJsonPath and
 * reparses it from disk through GetParsePath and LoadJsonFile. The text getters all read
 * _interfaceData, so they need Start to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using JsonFx.Json;
using System.IO;
using System.ComponentModel;

public class InfoManager : MonoSingleton<InfoManager>
{
	public TextAsset VideoJsonFile;
	public TextAsset InterfaceJsonFile;

	private string _videoJsonPath;
	private string _savedVideosPath;
	private string _interfaceJsonPath = string.Empty;

	/// <summary>
	/// Both start as empty instances so the public properties are non-null before Start replaces
	/// them.
	/// </summary>
	private InterfaceResults _interfaceData = new InterfaceResults();
	private VideoResults _videoData = new VideoResults();

	public string SavedVideosPath { get { return _savedVideosPath; } }

	public InterfaceResults InterfaceData { get { return _interfaceData; } }
	public VideoResults VideoData { get { return _videoData; } }

	// Use this for initialization
	public void Start()
	{
		// These handlers are removed again in OnDestroy.
		EventManager.Instance.AddListener<InfoMarkerClickEvent>(OnInfoMarkerClicked);
		EventManager.Instance.AddListener<VideoMarkerClickEvent>(OnVideoMarkerClicked);

		Int32Converter IntConvert = new Int32Converter();
		DecimalConverter DecConverter = new DecimalConverter();

		// Both files are parsed before InfoLoadedEvent fires, so a listener can read either
		// result.
		_videoData = JsonReader.Deserialize<VideoResults>(VideoJsonFile.text);

		_interfaceData = JsonReader.Deserialize<InterfaceResults>(InterfaceJsonFile.text);

		EventManager.Instance.TriggerEvent(new InfoLoadedEvent());
	}

	public void OnDestroy()
	{
		// Unregistering is skipped when no EventManager instance is available.
		if (EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<InfoMarkerClickEvent>(OnInfoMarkerClicked);
			EventManager.Instance.RemoveListener<VideoMarkerClickEvent>(OnVideoMarkerClicked);
		}
	}

	private string SetJsonVideoPath()
	{
		string step1 = string.Empty;
		step1 = string.Format("{0}/Json/{1}", Application.streamingAssetsPath, VideoJsonFile);
		return step1;
	}

	/// <summary>
	/// Returns _videoJsonPath only if that file exists, otherwise an empty string. LoadVideoJson
	/// tests the result with File.Exists again, so the empty case falls through to its log message.
	/// </summary>
	private string GetParsePath()
	{
		string path = string.Empty;

		// Check to see if file exists
		if (File.Exists(_videoJsonPath)) {
			path = _videoJsonPath;
		}

		return path;
	}

	private void DownloadVideoJson()
	{
		StartCoroutine(LoadVideoJSONData(_videoJsonPath));
	}

	private IEnumerator LoadVideoJSONData(string videoJsonPath)
	{
		// A download is tried only when some network is reachable. Both branches end in
		// LoadVideoJson, so whatever file is on disk is parsed either way.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			string VIDEOS_JSON_URL = string.Empty;

			string loadedJSONText = string.Empty;
			bool loadLocal = false;

			WWW loadFromUrl = new WWW(VIDEOS_JSON_URL);
			yield return loadFromUrl;

			// An empty body or any error leaves the file on disk untouched.
			if (loadFromUrl.text.Length == 0 || loadFromUrl.error != null) {
				EditorDebug.Log(loadFromUrl.error);
				EditorDebug.Log("Error loading video json from url, using local json.");
				loadLocal = true;
			}

			// The downloaded text overwrites the file, so the LoadVideoJson call that follows
			// parses the new copy.
			if (!loadLocal) {
				// Use loaded json file
				loadedJSONText = loadFromUrl.text;
				EditorDebug.Log("Video json download successful.");

				// Save downloaded json file
				File.WriteAllText(videoJsonPath, loadedJSONText);
			}
		}

		// Load json file
		LoadVideoJson();
	}

	private void LoadVideoJson()
	{
		string path = GetParsePath();

		if (File.Exists(path)) {
			_videoData = LoadJsonFile<VideoResults>(_videoJsonPath);
		}
		else {
			EditorDebug.Log(string.Format("Can't find json file to parse at: {0}", path));
		}
	}

	/// <summary>
	/// Loads JSON
	/// </summary>
	/// <returns>The JSON file.</returns>
	/// <param name="filePath">File path.</param>
	private T LoadJsonFile<T>(string filePath)
	{
		// Reads the whole file into one string before deserializing it into T.
		StreamReader reader = new StreamReader(filePath);
		string json = reader.ReadToEnd();
		reader.Close();
		EditorDebug.Log("Loaded : " + Path.GetFileName(filePath));
		return JsonReader.Deserialize<T>(json);
	}

	private void OnVideoMarkerClicked(VideoMarkerClickEvent evt)
	{
		VideoMarker marker = evt.Marker;

		string markerId = marker.MarkerId;
		// The id is parsed to an int because indexOf compares Int32 fields by value. For example,
		// marker id "12" matches the video whose videoID is 12.
		if (_videoData != null && markerId.Length > 0)
		{
			int index = indexOf(_videoData.videos, "videoID", int.Parse(markerId));
			if (index >= 0) {
				VideoItem videoInfo = _videoData.videos[index];
				if (videoInfo != null)
				{
					// Play video
					EventManager.Instance.TriggerEvent(new VideoPlayEvent(videoInfo));
				}
				else
				{
					EditorDebug.Log("Could not play video stream : " + markerId);
				}
			}
			else {
				EditorDebug.Log("Could not parse video marker id : " + markerId);
			}
		}
	}

	private void OnInfoMarkerClicked(InfoMarkerClickEvent evt)
	{
		InfoMarker marker = evt.Marker;

		string markerId = marker.MarkerId;
		if (InterfaceData != null && markerId.Length > 0)
		{
			int index = indexOf(InterfaceData.infoDots, "id", markerId);
			if (index >= 0)
			{
                EditorDebug.Log("OnInfoMarkerClicked : " + markerId);

				InfoItem infoInfo = InterfaceData.infoDots[index];
				VideoItem videoInfo = null;

				// Get video info
				if (_videoData != null && infoInfo.videoId.Length > 0)
				{
					int videoIndex = indexOf(_videoData.videos, "videoID", int.Parse(infoInfo.videoId));
					if (videoIndex >= 0)
					{
						videoInfo = _videoData.videos[videoIndex];
					}
					else
					{
						EditorDebug.Log("Could not find video info for marker : " + markerId + " : " + infoInfo.videoId);
					}
				}

				EventManager.Instance.TriggerEvent(new ShowInfoPopupEvent(marker, infoInfo, videoInfo));
			}
			else
			{
				EditorDebug.Log("Could not find info for marker : " + markerId);
			}
		}
	}

    /// <summary>
    /// Reads the named public field from each array element by reflection and returns the index of
    /// the first match, or -1. Int32 field values are compared by value and any other value as a
    /// string. It also returns -1 as soon as an element lacks the field, and for an empty array.
    /// </summary>
    public static int indexOf(Array list, string field, object valueMatch)
    {
		int foundAt = -1;
		for (int i = 0; i < list.Length; i++)
		{
			object item = list.GetValue(i);
			FieldInfo tgtField = item.GetType().GetField(field);
			if (tgtField == null) {
				return -1;
			}

			if (tgtField.GetValue(item) != null && tgtField.GetValue(item).GetType() == typeof(Int32)) {
				if ((Int32)tgtField.GetValue(item) == (Int32)valueMatch) {
					foundAt = i;
					break;
				}
			}
			else if ((string)tgtField.GetValue(item) == (string)valueMatch) {
				foundAt = i;
				break;
			}
		}
		return foundAt;
	}

    /// <summary>
    /// Gets the text by the Text element's ID.
    /// </summary>
    /// <returns>The text for the specified element.</returns>
    /// <param name="id">Id.</param>
    public string GetGUIText(string id)
    {
        // Linear search by id using culture-sensitive string comparison. When nothing matches it
        // returns the visible placeholder "!TEXT MISSING!" instead of null.
        for (int i = 0; i < InterfaceData.gui.Length; i++)
        {
            if (InterfaceData.gui[i].id.CompareTo(id) == 0)
            {
                return InterfaceData.gui[i].text;
            }
        }
        return "!TEXT MISSING!";
    }

    /// <summary>
    /// Gets the text by the Text element's ID.
    /// </summary>
    /// <returns>The location text.</returns>
    /// <param name="id">Identifier.</param>
    public string GetViewPointText(string id)
    {
        // Same search and placeholder as GetGUIText, over the viewpoints array.
        for (int i = 0; i < InterfaceData.viewpoints.Length; i++)
        {
            if (InterfaceData.viewpoints[i].id.CompareTo(id) == 0)
            {
                return InterfaceData.viewpoints[i].text;
            }
        }
        return "!TEXT MISSING!";
    }

    /// <summary>
    /// Gets the text by the Text element's ID.
    /// </summary>
    /// <returns>The label text.</returns>
    /// <param name="id">Identifier.</param>
    public string GetLabelText(string id)
    {
        // Same search and placeholder as GetGUIText, over the labels array.
        for (int i = 0; i < InterfaceData.labels.Length; i++)
        {
            if (InterfaceData.labels[i].id.CompareTo(id) == 0)
            {
                return InterfaceData.labels[i].text;
            }
        }
        return "!TEXT MISSING!";
    }

	/// <summary>
	/// Gets the text by the Text element's ID.
	/// </summary>
	/// <returns>The text for the specified element.</returns>
	/// <param name="id">Identifier.</param>
	public string GetTitleText (string id)
	{
		// Same search and placeholder as GetGUIText, over the titles array.
		for (int i = 0; i < InterfaceData.titles.Length; i++)
		{
			if (InterfaceData.titles [i].id.CompareTo (id) == 0)
			{
				return InterfaceData.titles [i].text;
			}
		}
		return "!TEXT MISSING!";
	}
		
}
