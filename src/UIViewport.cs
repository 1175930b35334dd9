/*
 * Each frame after updates, projects two marker transforms through the source camera into screen
 * pixels and sets this camera's viewport rectangle and orthographic size to match the area they
 * span; Start must run first to cache the camera.
 */
using UnityEngine;

/// <summary>
/// Used in combination with the UIRoot, this script will automatically set the rectangle used by the camera
/// based on the screen's aspect ratio. Most of time it's the height that matters, and the width of the view
/// increases as the device's aspect ratio changes.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	Camera mCam;

	/// <summary>
	/// Automatically find the source camera if none was specified.
	/// </summary>

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Recalculate the camera's viewport rectangle with every update.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Dividing by screen size gives viewport units; for example, tl (100,500) and br
			// (300,200) on a 1000x1000 screen give x 0.1, y 0.2, width 0.2 and height 0.3, so the
			// size becomes 0.3 times fullSize.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width,
				(tl.y - br.y) / Screen.height);

			float screenSize = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != screenSize) mCam.orthographicSize = screenSize;
		}
	}
}
