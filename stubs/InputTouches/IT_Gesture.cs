// Replacement for the Input.Touches asset-store plug-in's IT_Gesture, written from the game's
// calls: the static events the scripts subscribe to, and the calls the host uses to raise them.
using UnityEngine;

public class IT_Gesture : MonoBehaviour
{
	public delegate void TouchHandler(Touch touch);
	public delegate void Mouse1Handler(Vector2 pos);

	public static event TouchHandler onTouchDownE;
	public static event TouchHandler onTouchE;
	public static event TouchHandler onTouchUpE;
	public static event Mouse1Handler onMouse1DownE;
	public static event Mouse1Handler onMouse1E;
	public static event Mouse1Handler onMouse1UpE;

	/// <summary>
	/// Began raises onTouchDownE, Moved or Stationary onTouchE, Ended or Canceled onTouchUpE.
	/// </summary>
	public static void RaiseTouch(Touch touch)
	{
		switch (touch.phase)
		{
			case TouchPhase.Began:
				onTouchDownE?.Invoke(touch);
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				onTouchE?.Invoke(touch);
				break;
			default:
				onTouchUpE?.Invoke(touch);
				break;
		}
	}

	public static void RaiseMouseDown(Vector2 pos) => onMouse1DownE?.Invoke(pos);
	public static void RaiseMouseHeld(Vector2 pos) => onMouse1E?.Invoke(pos);
	public static void RaiseMouseUp(Vector2 pos) => onMouse1UpE?.Invoke(pos);
}
