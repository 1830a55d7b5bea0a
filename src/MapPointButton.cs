using UnityEngine;

/// <summary>
/// 360touch map point button, loads its city point when clicked
/// </summary>
public class MapPointButton : MonoBehaviour {

	public SceneList LoadCityPoint;		//city point scene to load

	public UIBlinkImage BlinkImageRef;	//ref to blinking image (also the loading bar)

	public CanvasGroup CanvasGrpRef;	//ref to button canvas group

	public float FadeTime = 0.5f;		//fade in time


	[HideInInspector]
	public bool IsEnabled = true;		//the button takes clicks?


	//fade the button in after the delay
	public void Show(float delay) {
		iTween.ValueTo(gameObject, iTween.Hash("from", CanvasGrpRef.alpha, "to", 1, "time", FadeTime, "delay", delay, "onupdate", "OnChangeFade"));
	}

	private void OnChangeFade(float fadeValue) {
		CanvasGrpRef.alpha = fadeValue;
	}

	//button click
	public void OnClick() {
		if(IsEnabled) {
			EventManager.Instance.TriggerEvent(new MapPointClickEvent(this));
		}
	}
}
