using UnityEngine;

/// <summary>
/// 360touch marker location mesh
/// </summary>
public class MarkerLocationMesh : MonoBehaviour {

	/// <summary>
	/// Forwards this object's renderer visibility callbacks to the marker. Each callback does
	/// nothing when no marker is assigned.
	/// </summary>
	public MarkerLocation MarkerLocationRef;		//ref to marker


	//mesh renderer events
	private void OnWillRenderObject() 
    {
		if(MarkerLocationRef == null) 
        {
			return;
		}

		MarkerLocationRef.OnWillRenderObject();
	}
	
	private void OnBecameVisible() 
    {
		if(MarkerLocationRef == null) 
        {
			return;
		}

		MarkerLocationRef.OnBecameVisible();
	}
	
	private void OnBecameInvisible() 
    {
		if(MarkerLocationRef == null) 
        {
			return;
		}

		MarkerLocationRef.OnBecameInvisible();
	}
}
