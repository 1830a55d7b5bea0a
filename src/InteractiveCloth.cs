/*
 * Pauses the wall cloth while the view travels between viewpoints: a viewpoint click disables the
 * Cloth, and the move event turns it back on one second later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 360touch custom script to make the wall cloth interactive
/// </summary>
[ExecuteInEditMode]
public class InteractiveCloth : MonoBehaviour {

	public Cloth ClothRef;		//ref to cloth object


	private void OnEnable() {

		EventManager.Instance.AddListener<ViewPointClickEvent>(OnViewPointClick);

		EventManager.Instance.AddListener<ViewPointMoveEvent>(OnViewPointMove);
	}

	private void OnDisable() {

		if(EventManager.Instance != null) 
        {
			EventManager.Instance.RemoveListener<ViewPointClickEvent>(OnViewPointClick);

			EventManager.Instance.RemoveListener<ViewPointMoveEvent>(OnViewPointMove);
		}
	}

	private void OnViewPointClick(ViewPointClickEvent evt) {

		if(ClothRef != null) {
			ClothRef.enabled = false;
		}
	}

	private void OnViewPointMove(ViewPointMoveEvent evt) {

		if(ClothRef != null) {
			StartCoroutine(EnableCloth());
		}
	}

	/// <summary>
	/// Several move events in a row each start their own coroutine, and each of them re-enables the
	/// cloth.
	/// </summary>
	private IEnumerator EnableCloth() {

		yield return new WaitForSeconds(1.0f);

		ClothRef.enabled = true;
	}

	/// <summary>
	/// In play mode this returns at once, so the reference is only auto-filled from the same
	/// GameObject while editing.
	/// </summary>
	private void Update() {

		if(Application.isPlaying) {
			return;
		}

		if(ClothRef == null) {
			ClothRef = GetComponent<Cloth>();
		}
	}
}
