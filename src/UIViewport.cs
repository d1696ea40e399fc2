using UnityEngine;

/// <summary>
/// Attaching this script to a camera gives you a super-sampled pixel-perfect viewport,
/// similar to Viewport Rect, but pixel perfect. Attach to the UI Camera.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start() 
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate() 
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen coordinates start at the bottom left, so br.y is the lower edge and the
			// height is tl.y - br.y. On a 1000-wide screen, tl.x 250 and br.x 750 give x 0.25 and
			// width 0.5.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// The orthographic size scales with the rect height, so the content keeps its scale at
			// any viewport size. fullSize applies when the rect covers the full height.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
