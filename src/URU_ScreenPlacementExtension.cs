/*
 * Extension methods that move a GameObject or Transform to one of nine screen anchors as seen
 * through a camera. Each overload passes the call to DoScreenPlacement, using Camera.main when no
 * camera is given and a zero pixel inset when no inset is given. DoScreenPlacement builds a screen
 * point from the anchor and the inset, converts that point to world space at the object's current
 * depth in front of the camera, and assigns the result as the object's position.
 */
using UnityEngine;

public enum ScreenPosition {UpperLeft,UpperMiddle,UpperRight,Left,Middle,Right,LowerLeft,LowerMiddle,LowerRight};

public static class ScreenPlacementExtension{
	public static void ScreenPlacement(this GameObject target, ScreenPosition position)
	{
		// Camera.main is null when no camera is tagged MainCamera, and DoScreenPlacement reads its
		// transform.
		DoScreenPlacement(target.transform,position,Vector2.zero,Camera.main);
	}
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform,position,Vector2.zero,renderingCamera);
	}
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform,position,pixelsFromEdge,Camera.main);
	}
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform,position,pixelsFromEdge,renderingCamera);
	}
	public static void ScreenPlacement(this Transform target, ScreenPosition position)
	{
		DoScreenPlacement(target.transform,position,Vector2.zero,Camera.main);
	}
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform,position,Vector2.zero,renderingCamera);
	}
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform,position,pixelsFromEdge,Camera.main);
	}
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform,position,pixelsFromEdge,renderingCamera);
	}
	private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		Vector3 ourNewPosition=Vector3.zero;		
		// ScreenToWorldPoint reads z as distance from the camera. Target z minus camera z keeps
		// the object's depth, so a camera at z -10 and a target at 0 give 10.
		float zOffset = -(renderingCamera.transform.position.z)+target.position.z;

		switch (position){
		case ScreenPosition.UpperLeft:
			// Screen y grows upward, so top anchors subtract the inset from Screen.height. A
			// 1080-pixel-high screen with an inset y of 20 gives y 1060.
			ourNewPosition=renderingCamera.ScreenToWorldPoint(
				new Vector3(pixelsFromEdge.x,Screen.height-pixelsFromEdge.y, zOffset));
			break;
		case ScreenPosition.UpperMiddle:
			ourNewPosition=renderingCamera.ScreenToWorldPoint(
				new Vector3(Screen.width/2 + pixelsFromEdge.x,Screen.height-pixelsFromEdge.y, zOffset));
			break;
		case ScreenPosition.UpperRight:
			ourNewPosition=renderingCamera.ScreenToWorldPoint(
				new Vector3(Screen.width-pixelsFromEdge.x,Screen.height-pixelsFromEdge.y ,zOffset));
			break;
		case ScreenPosition.Left:
			ourNewPosition=renderingCamera.ScreenToWorldPoint(
				new Vector3(pixelsFromEdge.x,Screen.height/2 - pixelsFromEdge.y ,zOffset));
			break;
		case ScreenPosition.Middle:
			ourNewPosition=renderingCamera.ScreenToWorldPoint(
				new Vector3(Screen.width/2 + pixelsFromEdge.x,Screen.height/2 - pixelsFromEdge.y ,zOffset));
			break;
		case ScreenPosition.Right:
			ourNewPosition=renderingCamera.ScreenToWorldPoint(
				new Vector3(Screen.width-pixelsFromEdge.x,Screen.height/2 - pixelsFromEdge.y ,zOffset));
			break;
		case ScreenPosition.LowerLeft:
			ourNewPosition=renderingCamera.ScreenToWorldPoint(
				new Vector3(pixelsFromEdge.x,pixelsFromEdge.y,zOffset));
			break;
		case ScreenPosition.LowerMiddle:
			ourNewPosition=renderingCamera.ScreenToWorldPoint(
				new Vector3(Screen.width/2 + pixelsFromEdge.x,pixelsFromEdge.y,zOffset));
			break;
		case ScreenPosition.LowerRight:
			ourNewPosition=renderingCamera.ScreenToWorldPoint(
				new Vector3(Screen.width-pixelsFromEdge.x,pixelsFromEdge.y,zOffset));
			break;

		}
		// A position outside the nine cases leaves Vector3.zero, and that value is still assigned.
		target.transform.position=ourNewPosition;
	}
}
