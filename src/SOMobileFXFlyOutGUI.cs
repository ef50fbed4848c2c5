/*
 * When FlyOutEnded is called, plays animatedObject's animation and destroys this object two
 * seconds later.
 */
using UnityEngine;

public class SOMobileFXFlyOutGUI : SOmobileFX_Abstract {

	public GameObject animatedObject;

	public void FlyOutEnded () {
		animatedObject.GetComponent<Animation>().Play();
		Destroy(gameObject, 2f);
	}

}
