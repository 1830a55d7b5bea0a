using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 360touch viewpoint item of the viewpoints panel (spawned by the viewpoint manager)
/// </summary>
public class GUIViewPoint : MonoBehaviour {

	public Text TextRef;		//ref to viewpoint name text

	[HideInInspector]
	public int ViewPointIndex;	//index of the viewpoint in the viewpoint manager


	//button click
	public void OnClick() {
		EventManager.Instance.TriggerEvent(new ViewPointClickEvent(ViewPointIndex));
	}
}
