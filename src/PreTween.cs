/*
 * Uses iTween on Start to animate the object in from configured position and scale values. Each
 * part has its own flag, duration, delay and easing. Reverse sends the enabled parts back out to
 * those same values.
 */
using UnityEngine;

[AddComponentMenu("Game Tools/PreTween")]
public class PreTween : MonoBehaviour {

	public bool useTweenFromPosition;
	public iTween.EaseType easetypeTweenFromPosition;
	public float positionDuration;
	public float positionDelay;
	public Vector3 valuesTweenFromPosition;

	public bool useTweenFromScale;
	public float scaleDuration;
	public float scaleDelay;
	public iTween.EaseType easetypeTweenFromScale;
	public Vector3 valuesTweenFromScale;

	private Vector3 startScale;
	private Vector3 startPosition;

	public void Start () {

		startScale 		= transform.localScale;
		startPosition 	= transform.position;

		if(useTweenFromPosition){
			TweenFromPosition();
		}

		if(useTweenFromScale){
			TweenFromScale();
		}
	}

	public void TweenFromPosition () {

		// MoveFrom jumps the object to the given coordinates and animates it back to where it
		// stood when called.
		iTween.MoveFrom(
			gameObject,
			iTween.Hash(
				"x", 			valuesTweenFromPosition.x,
				"y", 			valuesTweenFromPosition.y,
				"z", 			valuesTweenFromPosition.z,
				"time", 		positionDuration,
				"delay", 		positionDelay,
				"easetype", 	easetypeTweenFromPosition
			)
		);

	}

	public void TweenFromScale () {
		// ScaleFrom likewise starts at the given scale and animates back to the current one.
		iTween.ScaleFrom(
			gameObject,
			iTween.Hash(
				"x", 			valuesTweenFromScale.x,
				"y", 			valuesTweenFromScale.y,
				"z", 			valuesTweenFromScale.z,
				"time", 		scaleDuration,
				"delay", 		scaleDelay,
				"easetype", 	easetypeTweenFromScale
			)
		);

	}

	/// <summary>
	/// Reuses the entry delays but replaces the configured durations and easings with a fixed 0.2
	/// seconds and easeInQuart.
	/// </summary>
	public void Reverse () {

		if(useTweenFromPosition){
			iTween.MoveTo(
				gameObject,
				iTween.Hash(
					"x", 			valuesTweenFromPosition.x,
					"y", 			valuesTweenFromPosition.y,
					"z", 			valuesTweenFromPosition.z,
					"time", 		0.2f,
					"delay", 		positionDelay,
					"easetype", 	iTween.EaseType.easeInQuart      
				)
			);
		}

		if(useTweenFromScale){
			iTween.ScaleTo(
				gameObject,
				iTween.Hash(
					"x", 			valuesTweenFromScale.x,
					"y", 			valuesTweenFromScale.y,
					"z", 			valuesTweenFromScale.z,
					"time", 		0.2f,
					"delay", 		scaleDelay,
					"easetype", 	iTween.EaseType.easeInQuart      
				)
			);
		}
	}
}
