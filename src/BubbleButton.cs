/*
 * Forwards a click by name: it calls methodName with the arguments string on the object named
 * gameObjectName.
 */
using UnityEngine;

[AddComponentMenu("Nimbus Games/BubbleButton")]
public class BubbleButton : MonoBehaviour {

	public string gameObjectName;
	public string methodName;
	public string arguments;

	public void OnClick () {
		GameObject.Find(gameObjectName).SendMessage(methodName, arguments, SendMessageOptions.DontRequireReceiver);	
	}
}
