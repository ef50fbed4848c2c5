/*
 * Spins this object by rotation degrees per second around its own axes.
 */
using UnityEngine;

public class SOmobileFX_Rotate : SOmobileFX_Abstract {

	public Vector3 rotation = Vector3.zero;

	void Update() {
		singleTransform.Rotate(rotation * Time.deltaTime);
	}
}
