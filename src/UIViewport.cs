/*
 * Fits this camera's viewport to the screen rectangle spanned by two world-space markers as seen
 * from sourceCamera, and scales its orthographic size with the rectangle's height; it also runs in
 * edit mode.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
    private Camera mCam;

    void Start ()
    {
        mCam = GetComponent<Camera> ();
        if (sourceCamera == null)
            sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
			Vector3 tl = sourceCamera.WorldToScreenPoint (topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint (bottomRight.position);
			
			Rect rect = new Rect ();
			
			rect.xMin = tl.x / Screen.width;
			rect.xMax = br.x / Screen.width;
			// Screen y grows upward, so bottomRight gives the lower edge, and dividing by screen
			// size gives viewport fractions from 0 to 1.
			rect.yMin = br.y / Screen.height;
			rect.yMax = tl.y / Screen.height;
			
			float actualSize = fullSize * rect.height;
			
            if (rect != mCam.rect) mCam.rect = rect;
			
            if (mCam.orthographicSize != actualSize)
                mCam.orthographicSize = actualSize;
		}
    }
}
