/*
 * Loops a blink without end: the light goes off with the blinker sound at pitch 0.75, then on at
 * pitch 1, every 0.35 seconds. Each pass restarts the coroutine for the next pass.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Nimbus Games/BlinkerController")]
public class BlinkerController : MonoBehaviour {

	/// <summary>
	/// The blink starts only if the object is active when Start runs.
	/// </summary>
	public void Start () {
		if(gameObject.activeSelf){
			StartCoroutine(BlinkTimer());
		}
	}

	public IEnumerator BlinkTimer () {
		QuestionScreenController.instance.audioTargets.blinker.Stop();
		QuestionScreenController.instance.audioTargets.blinker.Play();
		QuestionScreenController.instance.audioTargets.blinker.pitch = 0.75f;
		gameObject.light.enabled = false;

		yield return new WaitForSeconds(0.35f);

		QuestionScreenController.instance.audioTargets.blinker.Stop();
		QuestionScreenController.instance.audioTargets.blinker.Play();
		QuestionScreenController.instance.audioTargets.blinker.pitch = 1f;
		gameObject.light.enabled = true;

		yield return new WaitForSeconds(0.35f);


		StartCoroutine(BlinkTimer());

	}
}
