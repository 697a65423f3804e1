/*
 * After each frame's updates, fits this camera's viewport to the screen rectangle between two
 * transforms as seen by a source camera, and scales its orthographic size by that rectangle's
 * share of the screen height. The camera is switched off while the top-left object is inactive in
 * the hierarchy. Nothing changes when either corner is missing.
 */
using UnityEngine;

/// <summary>
/// Helper class designed to make it possible to combine different UI sizes without changing the pixel-perfection.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start () 
	{ 
		mCam = GetComponent<Camera>();

		// Falls back to the main camera when none is set in the inspector.
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if(topLeft.gameObject.activeInHierarchy)
			{
				Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);
				// Builds a normalized viewport where bottomRight gives the bottom edge and topLeft
				// the top: a box spanning the lower half of a 1080-pixel-high screen gives y 0 and
				// height 0.5.
				Rect rect = new Rect(v0.x / Screen.width, v1.y / Screen.height, (v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);
				// With fullSize 1 and height 0.5 the orthographic size becomes 0.5, so world units
				// per pixel match a full-screen camera of size fullSize.
				float targetOrthoSize = fullSize * rect.height;

				if(rect != mCam.rect) mCam.rect = rect;
				if(mCam.orthographicSize != targetOrthoSize) mCam.orthographicSize = targetOrthoSize;
				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
