using UnityEngine;
using PathologicalGames;
using UnityEngine.UI;


//how the viewpoint behaves (can you move when on viewpoint or can you rotate the view)
[System.Serializable]
public class ViewPoint {


	public Transform ViewPointLocation;		//viewpoint moving target

	public bool CanMove = true;		//can you move?
	public bool CanRotate = true;	//can you rotate?
}

/// <summary>
/// 360touch viewpoint manager
/// </summary>
public class ViewPointManager : MonoBehaviour {
	

	public Image LockedIcon;		//ref to locked icon

	public Fade TouchPopupFade;		//ref to fade component used to fade text telling you that your view is locked

	public Animator PanelAnimator;		//ref to animator that animates the viewpoint panel
	
	public SpawnPool ViewPointSpawnPool;	//ref to spawn pool in viewpoints gui

	public ViewPoint[] ViewPoints;		//viewpoints (set in inspector)

	
	[HideInInspector]

	public bool IsOpened = false;		//is the panel opened?

	private bool _locked = false;		//is your view locked?


	private void Start() {
		SetupViewPoints();		//build viewpoints
	}
	
	private void OnEnable() {
		EventManager.Instance.AddListener<ViewPointClickEvent>(OnViewPointClick);
	}
	
	private void OnDisable() {
		if(EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<ViewPointClickEvent>(OnViewPointClick);
		}
	}


	//panel is used to move around with viewpoints set in the editor and their names set in the infomanager
	private void SetupViewPoints() 
    {
		for(int i = 0; i < ViewPoints.Length; i++) 
        {
			// Spawns one pooled item per viewpoint. Index i is both the text key, as "0", "1" and
			// so on, and the click index, so the ViewPoints order must match the text ids.
			GUIViewPoint GUIItem = ViewPointSpawnPool.Spawn("GUIViewPoint").GetComponent<GUIViewPoint>();

			if(GUIItem) 
            {
				GUIItem.TextRef.text = InfoManager.Instance.GetViewPointText(i.ToString());

				GUIItem.ViewPointIndex = i;
			}
		}
	}
	
	public void OnViewPointClick(ViewPointClickEvent evt) 
    {
		// evt.Index must lie within ViewPoints.
		ViewPoint viewPoint = ViewPoints[evt.Index];

		if(viewPoint != null) 
        {
			EventManager.Instance.TriggerEvent(new ViewPointMoveEvent(viewPoint));
			
			Close();
		}


		// The view counts as locked only when both moving and rotating are off.
		bool locked = !viewPoint.CanMove && !viewPoint.CanRotate;

		LockedIcon.enabled = locked;


		// The popup fades in only on a change from unlocked to locked.
		if(locked != _locked && locked) 
        {

			TouchPopupFade.FadeIn();
		}

		_locked = locked;
	}
	
	public void Open() 
    {
		// The guard stops the sound and animator from firing again when the panel is already open;
		// Close works the same way.
		if(!IsOpened)
        {
			IsOpened = true;

			SoundManager.Instance.PlaySound(SoundManager.Instance.ScrollOpenSound);

			PanelAnimator.SetBool("Opened", IsOpened);
		}
	}
	
	public void Close() 
    {
		if(IsOpened) {
			IsOpened = false;

			SoundManager.Instance.PlaySound(SoundManager.Instance.ScrollCloseSound);

			PanelAnimator.SetBool("Opened", IsOpened);
		}
	}
}
