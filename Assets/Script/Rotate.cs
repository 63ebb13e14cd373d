/*
 * Spins this object about rotateAxis at degreesPerSecond, scaled by frame time, in world or local
 * space.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	public bool worldSpace = false;
	public Vector3 rotateAxis = Vector3.up;
	public float degreesPerSecond = 45.0f;
	
	private Transform xform;
	private void Awake () {
		xform = transform;
	}
	private void Update () {
		xform.Rotate(rotateAxis, degreesPerSecond * Time.deltaTime, worldSpace ? Space.World : Space.Self);
	}
}
