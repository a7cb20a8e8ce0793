using UnityEngine;
using System.Collections;
using System.Collections.Generic;

	/* This is the script that makes the buttons get the player's attension.
	 * it checks if a given object has move, and if it hasn't moved
	 * a tween is triggerd to get the player's attension.
	 */ 

[AddComponentMenu("Example Studio/GetAttensionController")]

public class GetAttensionController : MonoBehaviour {

	public GameObject checkIfMoved; // This has to be the unchangable object in the parent hieracry

	public float doMotionAfter;

	private Vector3 startposition;


	public IEnumerator Start () {

		// The reference position is taken one second after start, not at start.
		yield return new WaitForSeconds(1);
		
		startposition = checkIfMoved.transform.position;

		StartCoroutine(StartChecking());

	}

	public IEnumerator StartChecking () {

		yield return new WaitForSeconds(doMotionAfter);

		// Compared against the single position from Start. After the object has moved, the nudges
		// stop unless it returns to exactly that position.
		if(startposition == checkIfMoved.transform.position){
			GetAttention();
		}

		// Schedules itself again, so the check repeats every doMotionAfter seconds for the life of
		// the object.
		StartCoroutine(StartChecking());

	}


	public void GetAttention(){

		iTween.MoveTo(gameObject, iTween.Hash("islocal",true,"y",80,"time",0.3f,"delay",0f, "easetype", iTween.EaseType.easeInCirc));

		// The delay of 0.3 equals the first tween's time, so the bounce back to y 0 starts when
		// the rise to y 80 ends.
		iTween.MoveTo(gameObject, iTween.Hash("islocal",true,"y",0,"time",0.8f,"delay",0.3f, "easetype", iTween.EaseType.easeOutBounce));

	}

}
