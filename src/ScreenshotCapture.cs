using UnityEngine;
using System.Collections;

/// <summary>
/// 360touch screenshot capture, returns the screen in an event when a screenshot is asked for
/// </summary>
public class ScreenshotCapture : MonoBehaviour {

	private void OnEnable() {
		EventManager.Instance.AddListener<TakeScreenshotEvent>(OnTakeScreenshot);
	}

	private void OnDisable() {
		if(EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<TakeScreenshotEvent>(OnTakeScreenshot);
		}
	}

	private void OnTakeScreenshot(TakeScreenshotEvent evt) {
		StartCoroutine(CaptureScreen());
	}

	//capture the screen once the frame is rendered
	private IEnumerator CaptureScreen() {

		yield return new WaitForEndOfFrame();

		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);

		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply();

		EventManager.Instance.TriggerEvent(new TakeScreenshotCompleteEvent(screenshot));
	}
}
