/*
 * Between a start and a stop request set in the Inspector, copies the object's position and scale
 * into its shared material's main-texture offset and tiling on each gizmo pass.
 */
using UnityEngine;

[AddComponentMenu("Pat Example/TextureTransformer2")]
public class TextureTransformer2 : MonoBehaviour
{
	bool reading = false;
	public bool startTransforming = false;
	public bool stopTransforming = false;
	public string mode = "Not active ...";
	
	private Vector3 startPosition;
	private Vector3 startScale;

	public void OnDrawGizmos()
	{
		// The start and stop flags act as one-shot buttons, each cleared once it is handled.
		if (startTransforming)
		{
			startTransforming = false;
			startPosition = transform.position;
			startScale = transform.localScale;
			reading = true;
			mode = "Transforming";
		}

		if (reading)
		{
			// For example, position (2, 0.5, 0) gives offset (2, 0.5), and z is ignored.
			gameObject.renderer.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(gameObject.transform.position.x, gameObject.transform.position.y));
			gameObject.renderer.sharedMaterial.SetTextureScale("_MainTex", new Vector2(gameObject.transform.localScale.x, gameObject.transform.localScale.y));
		}

		if (stopTransforming)
		{
			stopTransforming = false;
			reading = false;
			mode = "Not active ...";
		}
	}
}
