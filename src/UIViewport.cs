using UnityEngine;

/// <summary>
/// Attaching this script to a camera will allow it to show a portion of its parents, everything else will get cut off.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1.0f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rect in 0..1 screen units. Screen y grows upward, so y comes from the
			// bottom-right marker. On 1000x500, tl (100,400) and br (600,150) give (0.1, 0.3, 0.5,
			// 0.5).
			Rect rect = new Rect( tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// Orthographic size follows rect height, e.g. fullSize 1 and height 0.5 give 0.5.
			var orthographicSize = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != orthographicSize) mCam.orthographicSize = orthographicSize;
		}
	}
}
