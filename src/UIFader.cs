/*
 * Fades a sprite and/or a label between two alpha values with an iTween value tween. Either
 * reference is taken from this GameObject when left unset. Return plays the fade backwards.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game Tools/UIFader")]
public class UIFader: MonoBehaviour {
	
	public float from;
	public float to;
	public float duration;
	public float delay;
	public iTween.EaseType ease;
	public UISprite target;
	public UILabel label;

	public void Start () {

		if(target == null && gameObject.GetComponent<UISprite>() != null){
			target = gameObject.GetComponent<UISprite>();
		}

		if(label == null && gameObject.GetComponent<UILabel>() != null){
			label = gameObject.GetComponent<UILabel>();
		}

		// Setting from now keeps the element from showing its old alpha while the delay runs.
		if(target){ target.alpha = from; }
		if(label){ label.alpha = from; }

		DoTween();
	}

	public void DoTween () {

		// iTween passes each tweened value to UpdateTween by name.
		Hashtable hash = iTween.Hash(
			"from", 		from,
			"to", 			to,
			"time", 		duration,
			"delay", 		delay,
			"easetype", 	ease,
			"onupdate", 	"UpdateTween"
		);

		iTween.ValueTo(gameObject, hash);
	}

	public void UpdateTween (float i) {
		if(target){ target.alpha = i; }
		if(label){ label.alpha = i; }
	}

	public void Return () {
		Return(duration);
	}

	public void Return (float duration) {

		// Removing the running iTween stops the forward fade, so two value tweens do not both set
		// alpha.
		Destroy(gameObject.GetComponent<iTween>());

		Hashtable hash = iTween.Hash(
			"from", 		to,
			"to", 			from,
			"time", 		duration,
			"easetype", 	ease,
			"onupdate", 	"UpdateTween"
		);

		iTween.ValueTo(gameObject, hash);
	}
}
