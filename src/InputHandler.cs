using UnityEngine;

public class InputHandler : MonoBehaviour
{
	public float leftThumbStickX { get { return Input.GetAxis("Left Thumb Stick X"); } }
	/// <summary>
	/// Y axis is inverted so pushing forward gives a positive value.
	/// </summary>
	public float leftThumbStickY { get { return Input.GetAxis("Left Thumb Stick Y") * -1; } }
	public Vector2 leftThumbStick { get { return new Vector2(leftThumbStickX, leftThumbStickY); } }

	 // Axis "4th axis (Joysticks)" does not take inverse value. Y normally does seem to take inverse value.
	public float rightThumbStickY { get { return Input.GetAxis("Right Thumb Stick Y") * -1; } }

	/// <summary>
	/// Falls back to LeftShift, full strength, when the analog trigger reads 0.
	/// </summary>
	public float leftTrigger {
		get {
			float result = Input.GetAxis("Left Trigger");
			if (result != 0)
				return result;
			if (Input.GetKey(KeyCode.LeftShift))
				return 1;
			return 0;
		} 
	}
	/// <summary>
	/// Falls back to Space, full strength, when the analog trigger reads 0.
	/// </summary>
	public float rightTrigger {
		get {
			float result = Input.GetAxis("Right Trigger");
			if (result != 0)
				return result;
			if (Input.GetKey(KeyCode.Space))
				return 1;
			return 0;
		} 
	}

}
