/*
 * Tilts the object from the accelerometer every frame, offset by margin. For example,
 * acceleration.y of 0.5 with factor.x of 10 gives 5 degrees about X.
 */
using UnityEngine;

[AddComponentMenu("Game Tools/ParalaxEffect")]
public class ParalaxEffect : MonoBehaviour {

	public Vector3 margin;
	public Vector3 factor;
	
	public void Start () {}

	public void Update () {
	
		transform.localEulerAngles = new Vector3( Input.acceleration.y * factor.x, Input.acceleration.x * factor.y, 0.0f ) + margin;
	}
}
