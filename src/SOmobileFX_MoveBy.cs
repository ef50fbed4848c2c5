/*
 * Moves this object by moveby units per second along its own local axes.
 */
using UnityEngine;

public class SOmobileFX_MoveBy : SOmobileFX_Abstract {

	public Vector3 moveby = Vector3.zero;

	void Update() {
	
		singleTransform.Translate(moveby * Time.deltaTime);
	}

}
