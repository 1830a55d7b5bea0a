using UnityEngine;

/// <summary>
/// 360touch marker location component
/// </summary>
public class MarkerLocation : MonoBehaviour {


	public enum MarkerType{City, Info, Label};


	public Renderer RendererRef;		//ref to marker renderer

	public bool Is3D = true;			//marker is 3D meaning that this object has a plane (city point)
	public Mesh GizmosMesh;				//ref to gizmos mesh
	
	public float viewDistance = 300.0f;		//max distance in which to detect player

	public float minViewDistance = 10.0f;	//min distance (useful if you don't want the character to be already in range)


	[HideInInspector]
	public bool IsVisible;	//marker visibility state
	
	[HideInInspector]
	public MarkerType PointType = MarkerType.Info;	//marker type


	[HideInInspector]
	public Vector3 Position {	//marker position
		get {
			// Uses this object's position when no renderer is assigned.
			return (RendererRef != null) ? RendererRef.transform.position : transform.position;
		}
	}


	//mesh renderer events
	public void OnWillRenderObject() {
		IsVisible = IsVisibleFromMainCamera();
	}
	
	public void OnBecameVisible() {		
		IsVisible = IsVisibleFromMainCamera();
	}
	
	public void OnBecameInvisible() {
		IsVisible = false;
	}


	//for when the renderer is disabled to check visibility
	private void FixedUpdate() 
    {
		// OnBecameInvisible clears the flag, but while visible the range and occlusion checks are
		// repeated each physics step. RendererRef must be assigned, because it is read without a
		// null check.
		if(IsVisible || RendererRef.isVisible) 
        {
			IsVisible = IsVisibleFromMainCamera();
		}
	}


	//custom view visibility check with raytracing to avoid showing a marker behind objects
	private bool IsVisibleFromMainCamera() 
    { 
		// isVisible is true if any camera draws the renderer, the scene view included, so the
		// frustum test against Camera.main narrows it down.
		bool visible = RendererRef.isVisible;	//render from different cams (editor gui)

		if(visible) 
        {
			Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);

			visible = GeometryUtility.TestPlanesAABB(planes, RendererRef.bounds);

			// Only 3D markers also get the range and occlusion test.
			visible = (visible && Is3D) ? IsInViewOfCamera() : visible;
		}

		return visible;
	}

	//check if avatar is in range to interact with this marker
	private bool IsInViewOfCamera() 
    {
		bool inView = true;

		float distanceToCam = GetDistanceToMainCamera();

		Vector3 direction = GetDirectionToMainCamera();

		if(InDistanceOfMainCamera(distanceToCam)) 
        {
			
			// The ray runs from the marker toward the camera, no further than the camera. A hit on
			// anything not tagged "Player" hides the marker. No hit leaves it visible.
			Ray ray = new Ray(RendererRef.transform.position, direction);

            RaycastHit hit;

			if(Physics.Raycast(ray, out hit, distanceToCam)) 
            {
				if(hit.collider.tag == "Player") 
                {
					inView = true;
				}
                else 
                {
					inView = false;
				}
			}

		}
        else 
        {
			inView = false;
		}

		return inView;
	}

	//character in range ?
	private bool InDistanceOfMainCamera(float distanceToCam) 
    {
		// Non-3D markers always count as in range. With the defaults, 10 to 300 units passes and 5
		// units fails.
		if((distanceToCam >= minViewDistance && distanceToCam <= viewDistance) || !Is3D)  
        {
			return true;
		}

		return false;
	}

	//distance between marker and avatar
	private float GetDistanceToMainCamera() 
    {
		return Vector3.Distance(RendererRef.transform.position, Camera.main.transform.position);
	}

	//find direction to cast ray for range checking
	private Vector3 GetDirectionToMainCamera() 
    {
		return Vector3.Normalize(Camera.main.transform.position - RendererRef.transform.position);
	}

	//info:: these next methods are only beeing used in the editor (debug not included in builds)

	//always draw gizmos for markers that are not 3d
	private void OnDrawGizmos() {
		if(!Is3D) 
        {
			DrawGizmos();
		}
	}
	
	private void OnDrawGizmosSelected() {
		DrawGizmos();
	}
	
	private void DrawGizmos() 
    {
		//draw the plane around the marker
		if(GizmosMesh != null && Is3D) 
        {
			Gizmos.color = new Color(1.0f, 1.0f, 0.0f, 0.5f);
			
			// X and Z are twice viewDistance, so 600 for the default 300, and Y is flattened to a
			// thin plane.
			Gizmos.DrawMesh(GizmosMesh, transform.position, Quaternion.identity, new Vector3((viewDistance * 2), 0.01f, (viewDistance * 2)));
		}
		
		//draw a cube aound the marker
		if(Camera.main && RendererRef) 
        {			
			float distance = Vector3.Distance(RendererRef.transform.position, Camera.main.transform.position); 
			
			// The cube grows with distance so it stays readable. At 200 units away it is 2 by 10
			// by 2.
			distance *= 0.01f;
			
			Vector3 scale = new Vector3(1 * distance, 5 * distance, 1 * distance);
			
			Gizmos.color = GetMarkerTypeColor(PointType);
			
			Gizmos.DrawCube(RendererRef.transform.position, scale);
		}
	}
	
	private Color GetMarkerTypeColor(MarkerType type) 
    {
		switch(type) 
        {
		case MarkerType.City:
			return Color.yellow;
		case MarkerType.Info:
			return Color.magenta;
		case MarkerType.Label:
			return Color.white;
		}
		
		// Any enum value without a case gets magenta.
		return Color.magenta;
	}
}
