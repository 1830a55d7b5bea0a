//stand-in for the MediaPlayerCtrl video player plug-in: a video device that shows nothing; Load raises both ready callbacks on the next frame
using System;
using System.Collections;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public int Duration = 30000;	//length of the loaded video in ms, set by the scene

	public Action OnReady;
	public Action OnVideoFirstFrameReady;

	public void Load(string path)
	{
		Debug.Log("MediaPlayerCtrl load : " + path);
		StartCoroutine(Ready());
	}

	private IEnumerator Ready()
	{
		yield return null;
		if (OnReady != null) OnReady();
		if (OnVideoFirstFrameReady != null) OnVideoFirstFrameReady();
	}

	public int GetDuration() { return Duration; }

	public void SeekTo(int position) { }

	public void Play() { Debug.Log("MediaPlayerCtrl play"); }

	public void Stop() { Debug.Log("MediaPlayerCtrl stop"); }

	public void UnLoad() { Debug.Log("MediaPlayerCtrl unload"); }
}
