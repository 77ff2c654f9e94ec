/*
 * Copies the chosen render queue onto a material on every editor frame, taking the material from
 * the mesh renderer's first slot when one is assigned.
 */
using UnityEngine;

/// <summary>
/// Sets the material's render queue to _renderQueue while in the Editor; removes itself once the scene runs
/// </summary>

[ExecuteInEditMode]
public class LV0_RQChanger : MonoBehaviour {
	
	public Material _mat;
	public int _renderQueue = 0;
	public MeshRenderer _meshRender;
	
	void Update() {
		
		if(_meshRender != null)
			_mat = _meshRender.materials[0];
		
		if(_mat != null) {
			if(Time.timeSinceLevelLoad > 0) {	// Destroys this component after the Scene loads.
				Destroy(this);
			}
			else
			_mat.renderQueue = _renderQueue;
		}
			
	}
	
}
