using UnityEngine;

/// <summary>
/// 360touch info marker, shows the info popup of its info dot when clicked
/// </summary>
public class InfoMarker : MonoBehaviour {

	public string MarkerId;		//info dot id in the interface json


	//marker click
	public void OnClick() {
		EventManager.Instance.TriggerEvent(new InfoMarkerClickEvent(this));
	}
}
