/*
 * Base for the SOmobileFX effects. Awake caches this object's Transform and Renderer for
 * subclasses to use each frame. A subclass that overrides Awake must call base.Awake, or
 * singleTransform stays null.
 */
using UnityEngine;

public class SOmobileFX_Abstract : MonoBehaviour {

	private Transform _singleTransform;
	private Renderer _singleRenderer;

	public Transform singleTransform { get { return _singleTransform; } protected set { _singleTransform = value; } }
	public Renderer singleRenderer { get { return _singleRenderer; } protected set { _singleRenderer = value; } }

	public virtual void Awake () {
		//Get transform ref
		singleTransform = transform;

		//get renderer ref
		singleRenderer = GetComponent<Renderer>();
	}

}
