/*
 * Moves a Transform to one of nine screen anchors, optionally inset by a pixel offset, as seen
 * through a given camera. Each public overload, for either a GameObject or a Transform, forwards
 * to DoScreenPlacement. It fills in Camera.main when no camera is passed and a zero offset when
 * none is given. DoScreenPlacement turns the anchor and offset into a screen point, converts it to
 * world space at the object's current depth from the camera, and assigns the result as the new
 * position.
 */
using UnityEngine;
 
/// <summary>
/// Where the object should be placed on the screen.
/// </summary>
 
public static class ScreenPlacementExtension {
	
	//Extension functions that allow for screen placement of a GameObject
	public static void ScreenPlacement(this GameObject target, ScreenPosition position) {
		// Camera.main is looked up on every call, so these overloads need a camera tagged
		// MainCamera in the scene.
		target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera) {
		target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge) {
		target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
		target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
	}
    /// <summary>
    /// Extension functions that allow for screen placement of a Transform
    /// </summary>
    /// <param name="target"></param>
    /// <param name="position"></param>
	public static void ScreenPlacement(this Transform target, ScreenPosition position) {
		target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera) {
		target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge) {
		target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
		target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
	}
	
	/// <summary>
	/// Performs the screen placement.  Since the camera faces in the -z direction,
	/// we use it's z position to determine the z placement of our object.
	/// </summary>
	static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
		Vector3 screenPos = Vector3.zero;
		// This is the object's depth in front of the camera along z, so the result keeps roughly
		// the same z. For example, an unrotated camera at z -10 and an object at z 0 give zPos 10,
		// which maps the point back onto z 0.
		float zPos = -renderingCamera.transform.position.z + target.position.z;
		
		// Offsets move the object inward. For x, Left anchors count from the left edge, Right
		// anchors count from the right edge, and Middle anchors shift right of centre. For y,
		// Upper anchors count down from the top, Lower anchors count up from the bottom, and the
		// middle row shifts down from centre.
		switch (position) {
		case ScreenPosition.UpperLeft:
			screenPos = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height-pixelsFromEdge.y, zPos));
			break;

		case ScreenPosition.UpperMiddle:
			// Screen.width/2 is integer division, so an odd width such as 1081 puts the centre at
			// 540.
			screenPos = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width/2)+pixelsFromEdge.x, Screen.height-pixelsFromEdge.y, zPos));
			break;

		case ScreenPosition.UpperRight:
			// On a 1920x1080 screen, an offset of (20, 30) gives the screen point (1900, 1050).
			screenPos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width-pixelsFromEdge.x, Screen.height-pixelsFromEdge.y, zPos));
			break;

		case ScreenPosition.Left:
			screenPos = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, (Screen.height/2)-pixelsFromEdge.y, zPos));
			break;

		case ScreenPosition.Middle:
			screenPos = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width/2)+pixelsFromEdge.x, (Screen.height/2)-pixelsFromEdge.y, zPos));
			break;
			
		case ScreenPosition.Right:
			screenPos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width-pixelsFromEdge.x, (Screen.height/2)-pixelsFromEdge.y, zPos));
			break;
			
		case ScreenPosition.LowerLeft:
			screenPos = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, zPos));
			break;
			
		case ScreenPosition.LowerMiddle:
			screenPos = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width/2)+pixelsFromEdge.x, pixelsFromEdge.y, zPos));
			break;
			
		case ScreenPosition.LowerRight:
			screenPos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width-pixelsFromEdge.x, pixelsFromEdge.y, zPos));
			break;
		
		}
		
		// An enum value outside the nine cases leaves screenPos at zero and so moves the object to
		// the world origin.
		target.transform.position = screenPos;
	}
}
