/*
 * Spins the object every frame by speed degrees per second about each axis, scaled by frame time.
 */
using UnityEngine;

[AddComponentMenu("Game Tools/RotateAround")]
public class RotateAround : MonoBehaviour {

	public Vector3 speed;

	public void Update () {
		transform.Rotate( speed * Time.deltaTime );
	}
}
