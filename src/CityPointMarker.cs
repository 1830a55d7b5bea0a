using UnityEngine;

/// <summary>
/// 360touch city point marker, moves to another city point when clicked
/// </summary>
public class CityPointMarker : MonoBehaviour {

	public MarkerLocation MarkerLocationRef;	//ref to marker location

	public SceneList CityPoint;		//city point to load


	private void Awake() {
		//the point type is hidden in the inspector, so the marker sets it
		MarkerLocationRef.PointType = MarkerLocation.MarkerType.City;
	}

	//marker click
	public void OnClick() {
		EventManager.Instance.TriggerEvent(new CityPointMarkerClickEvent(this));
	}
}
