using UnityEngine;

/// <summary>
/// 360touch video marker, plays its video when clicked
/// </summary>
public class VideoMarker : MonoBehaviour {

	public string MarkerId;		//video id in the videos json


	//marker click
	public void OnClick() {
		EventManager.Instance.TriggerEvent(new VideoMarkerClickEvent(this));
	}
}
