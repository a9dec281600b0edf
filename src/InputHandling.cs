/*
 * Drives a bus's wheels from arrow keys and from pedal and gear flags on a BusControllerScript.
 * Update turns arrow keys into steering calls, FixedUpdate sets rear-wheel motor and brake torque,
 * and SignalTurn steers the front colliders and spins the tyre meshes from collider rpm. The
 * controller found in Start must exist before FixedUpdate reads it.
 */
using UnityEngine;

public class InputHandling : MonoBehaviour {

	public float Speed;
	bool SlowDownSpeed;
	public UnityEngine.WheelCollider FrontLeftWheelCollider;
	public UnityEngine.WheelCollider FrontRightWheelCollider;
	public UnityEngine.WheelCollider BackLeftWheelCollider; 
	public UnityEngine.WheelCollider BackRightWheelCollider; 
	public GameObject BackLeftTyre;
	public GameObject BackRightTyre;
	public GameObject FrontLeftTyre;
	public GameObject FrontRightTyre;
	BusControllerScript BusController;
	float FrontRightRotation = 0;
	float FrontLeftRotation = 0;
	float BackLeftRotation = 0;
	float BackRightRotation = 0;

	void Start () {
		// Looks up the object named "Camera"; FixedUpdate reads its pedal and transmission flags
		// every physics step.
		BusController=GameObject.Find("Camera").GetComponent<BusControllerScript>();
		SlowDownSpeed = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.RightArrow))
		{
			SignalTurn(-90);
		}
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			SignalTurn(90);
		}
		// Releasing either arrow recentres the front wheels with angle 0.
		if(Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
		{
			SignalTurn(0);
		}

	}

	void FixedUpdate()
	{

		if(BusController.AcceleratorPressed)
		{
			SlowDownSpeed = false;
			BackLeftWheelCollider.brakeTorque = 0;
			BackRightWheelCollider.brakeTorque = 0;
			// Drive maps to negative torque, so forward here means -Speed; any other transmission
			// state applies +Speed.
			if(BusController.TransmissionDrive)
			{
				BackLeftWheelCollider.motorTorque = -Speed;
				BackRightWheelCollider.motorTorque = -Speed;
			}
			else{
				BackLeftWheelCollider.motorTorque = Speed;
				BackRightWheelCollider.motorTorque = Speed;
			}

		}
		else
		{
			SlowDownSpeed = true;
		}
		// Once the accelerator is let go this stays set until it is pressed again: brake torque
		// is 10 while braking and 2 while coasting.
		if(SlowDownSpeed)
		{
			BackLeftWheelCollider.motorTorque = 0;
			BackRightWheelCollider.motorTorque = 0;
			if(BusController.BrakePressed)
			{
				BackLeftWheelCollider.brakeTorque = 10;
				BackRightWheelCollider.brakeTorque = 10;
			}
			else if(!BusController.AcceleratorPressed)
			{
				BackLeftWheelCollider.brakeTorque = 2;
				BackRightWheelCollider.brakeTorque = 2;
			}
		}

	}
	public void SignalTurn(float Angle){
		if(FrontLeftWheelCollider)
		{
			// Angle 90 gives a steer angle of -4.5 degrees, so the right arrow (-90) steers +4.5.
			FrontLeftWheelCollider.steerAngle = -Angle/20;
		}
		if(FrontRightWheelCollider)
		{
			FrontRightWheelCollider.steerAngle = -Angle/20;
		}
		// Rpm times 360/60 gives degrees per second; at 60 rpm and a 0.02 s frame the tyre turns
		// 7.2 degrees, and Repeat keeps the total within 0 to 360.
		FrontRightRotation = Mathf.Repeat(FrontRightRotation + Time.deltaTime * FrontRightWheelCollider.rpm * 360/60 , 360);
		FrontLeftRotation = Mathf.Repeat(FrontLeftRotation + Time.deltaTime * FrontLeftWheelCollider.rpm * 360/60 , 360);
		BackLeftRotation = Mathf.Repeat(BackLeftRotation + Time.deltaTime * BackLeftWheelCollider.rpm * 360/60 , 360);
		BackRightRotation = Mathf.Repeat(BackRightRotation + Time.deltaTime * BackRightWheelCollider.rpm * 360/60 , 360);
		FrontLeftTyre.transform.localRotation = Quaternion.Euler(FrontLeftRotation,-Angle/20,0);
		FrontRightTyre.transform.localRotation = Quaternion.Euler(FrontRightRotation,-Angle/20,0);
		// Rear tyres spin with the negated angle and never steer.
		BackLeftTyre.transform.localRotation = Quaternion.Euler(-BackLeftRotation,0,0);
		BackRightTyre.transform.localRotation = Quaternion.Euler(-BackRightRotation,0,0);

	}
}
