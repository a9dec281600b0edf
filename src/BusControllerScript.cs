/*
 * Provides touch driving controls: a steering wheel, accelerator and brake pads, and a
 * drive/reverse toggle. Start lays out their rectangles from the screen size. Update reads the
 * touches each frame to set the pressed flags and the transmission. It follows one finger on the
 * wheel to build the wheel angle, lets the wheel swing back when released, and passes the angle to
 * InputHandling.SignalTurn. OnGUI draws the wheel rotated by that angle and the buttons with their
 * current textures.
 */
using UnityEngine;

public class BusControllerScript : MonoBehaviour
{
	private InputHandling InputHandling;
	public Texture2D wheelTexture;	
	private float wheelAngle;
	public float maximumAngle = 500f;	
	public float wheelSize = 256f;
	public Vector2 deltaPivot = Vector2.zero;
	public float wheelFreeSpeed = 200f;
	public float SteeringAngle;
	int touchId = -1;
	private bool wheelBeingHeld;
	public Rect wheelPosition;
	private Vector2 wheelCenter;
	private float wheelTempAngle;
	private float BrakeX;
	private float BrakeY;
	private float BrakeWidth = 100;
	private float BrakeHeight = 100;
	public Texture2D BrakeTextureReleased;
	public Texture2D BrakeTexturePressed;
	private Texture2D ActiveBrakeTexture;
	public bool BrakePressed;
	private Rect BrakeRect;
	private float AcceleratorX;
	private float AcceleratorY;
	private float AcceleratorWidth = 100;
	private float AcceleratorHeight = 100;
	public Texture2D AcceleratorTextureReleased;
	public Texture2D AcceleratorTexturePressed;
	private Texture2D ActiveAcceleratorTexture;
	public bool AcceleratorPressed;
	private Rect AcceleratorRect;
	public bool TransmissionDrive = true;
	private float TransmissionX;
	private float TransmissionY;
	private float TransmissionWidth = 150;
	private float TransmissionHeight = 150;
	public Texture2D TransmissionDriveTexture;
	public Texture2D TransmissionReverseTexture;
	private Texture2D ActiveTransmissionTexture;
	private Rect TransmissionRect;
	// Use this for initialization
	void Start ()
	{
		InputHandling = FindObjectOfType<InputHandling>();
		// Screen can't be read while the component is constructed.
		BrakeX = Screen.width - AcceleratorWidth - BrakeWidth - 10;
		BrakeY = Screen.height - BrakeHeight;
		AcceleratorX = Screen.width - AcceleratorWidth;
		AcceleratorY = Screen.height - AcceleratorHeight;
		TransmissionX = Screen.width - TransmissionWidth;
		TransmissionY = Screen.width - 750;
		ActiveTransmissionTexture = TransmissionDriveTexture;
		ActiveAcceleratorTexture = AcceleratorTextureReleased;
		ActiveBrakeTexture = BrakeTextureReleased;
		wheelBeingHeld = false;
		wheelPosition = new Rect(0, Screen.height - wheelSize / 1.5f - 75, wheelSize, wheelSize);
		// The centre y is flipped to bottom-origin so it matches touch.position in the Atan2
		// below. With a height of 720 and wheelSize 256, y is 720 - 170.67 - 75 = 474.33, so the
		// centre is (128, 117.67).
		wheelCenter = new Vector2(wheelPosition.x + wheelPosition.width * 0.5f, Screen.height - wheelPosition.y - wheelPosition.height * 0.5f);
		wheelAngle = 0.0f;
		
		AcceleratorRect = new Rect (AcceleratorX, AcceleratorY, AcceleratorWidth, AcceleratorHeight);
		BrakeRect = new Rect (BrakeX, BrakeY, BrakeWidth, BrakeHeight);
		TransmissionRect = new Rect (TransmissionX, TransmissionY, TransmissionWidth, TransmissionHeight);
	}
	
	
	
	void Update ()
	{
		// The flags are cleared every frame and ORed over all touches, so a pad counts as pressed
		// only while at least one finger that has not ended rests on it.
		AcceleratorPressed = false;
		BrakePressed = false;
		foreach (Touch touch in Input.touches)
		{
			// Touches are bottom-origin, the rects GUI space.
			Vector2 guiPosition = new Vector2(touch.position.x, Screen.height - touch.position.y);
			// This is the finger's direction from the wheel centre in degrees, in the range -180
			// to 180.
			float touchAngle = Mathf.Atan2(touch.position.y - wheelCenter.y, touch.position.x - wheelCenter.x) * Mathf.Rad2Deg;
			if (touch.phase != TouchPhase.Ended)
			{
				AcceleratorPressed |= AcceleratorRect.Contains(guiPosition);
				BrakePressed |= BrakeRect.Contains(guiPosition);
			}
			if (touch.phase == TouchPhase.Began && TransmissionRect.Contains(guiPosition))
			{
				TransmissionDrive = !TransmissionDrive;
				ActiveTransmissionTexture = TransmissionDrive ? TransmissionDriveTexture : TransmissionReverseTexture;
			}
			// A new touch on the wheel takes over touchId even if another finger was already
			// holding it.
			if (touch.phase == TouchPhase.Began && wheelPosition.Contains(guiPosition))
			{
				touchId = touch.fingerId;
				wheelBeingHeld = true;
			}
			else if (touch.fingerId == touchId && touch.phase == TouchPhase.Ended)
			{
				touchId = -1;
				wheelBeingHeld = false;
			}
			else if (touch.fingerId == touchId)
			{
				// Counter-clockwise is positive.
				wheelAngle = Mathf.Clamp(wheelAngle + Mathf.DeltaAngle(wheelTempAngle, touchAngle), -maximumAngle, maximumAngle);
			}
			// Storing the angle after the delta makes the next frame measure from here; on Began
			// it records the grab angle, so the wheel does not jump.
			if (touch.fingerId == touchId)
				wheelTempAngle = touchAngle;
		}
		ActiveAcceleratorTexture = AcceleratorPressed ? AcceleratorTexturePressed : AcceleratorTextureReleased;
		ActiveBrakeTexture = BrakePressed ? BrakeTexturePressed : BrakeTextureReleased;
		// The bus steers while the wheel is held or swinging back, so the arrow keys steer while it rests.
		bool steering = wheelBeingHeld || wheelAngle != 0;
		if (!wheelBeingHeld)
			wheelAngle = Mathf.MoveTowards(wheelAngle, 0, wheelFreeSpeed * Time.deltaTime);
		SteeringAngle = wheelAngle;
		if (steering)
			InputHandling.SignalTurn(wheelAngle);
	}
	
	void OnGUI ()
	{
		Matrix4x4 oldMat = GUI.matrix;
		// The angle is negated because GUI space has y pointing down, so the drawn wheel turns the
		// same way as the finger.
		GUIUtility.RotateAroundPivot(-wheelAngle, wheelPosition.center + deltaPivot);
		GUI.DrawTexture(wheelPosition, wheelTexture);
		// Restoring the matrix keeps the buttons drawn after this unrotated.
		GUI.matrix = oldMat;		
		// An empty area with a background texture just draws that texture; the boxes below overlay
		// their labels on the same rectangles.
		GUILayout.BeginArea(new Rect(TransmissionX,TransmissionY,TransmissionWidth,TransmissionHeight), ActiveTransmissionTexture);
		GUILayout.EndArea();
		GUILayout.BeginArea(new Rect(AcceleratorX,AcceleratorY,AcceleratorWidth,AcceleratorHeight), ActiveAcceleratorTexture);
		GUILayout.EndArea();
		GUI.Box(AcceleratorRect,"Accelerator");
		GUI.Box(BrakeRect,"Brake");
		GUI.Box(TransmissionRect,"Transmission");
		GUILayout.BeginArea(new Rect(BrakeX,BrakeY,BrakeWidth,BrakeHeight), ActiveBrakeTexture);
		GUILayout.EndArea();
	}
}
