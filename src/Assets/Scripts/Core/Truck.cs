/*
 * Drives the truck by setting the motor speed of every wheel joint in its children.
 */
using UnityEngine;

public class Truck : Singleton<Truck> {

	public WheelJoint2D[] wheels;

	public float truckSpeed = 200f;

	public void TruckMove(bool isMove, DurectionTruck dir)
	{
		if(wheels != null)
		{
			foreach(WheelJoint2D wheel in wheels)
			{
				// JointMotor2D is a struct, so this copy is changed and then written back to the
				// wheel.
				JointMotor2D motor = wheel.motor;

				if(isMove)
				{
					motor.motorSpeed = truckSpeed;
					if(dir == DurectionTruck.right)
					{
						// Right runs the motors at negative speed, for example -200 with the
						// default truckSpeed.
						motor.motorSpeed *= -1;
					}	
				}
				else
				{
					motor.motorSpeed = 0;
				}

				wheel.motor = motor;
			}
		}
	}

	void Start()
	{
		wheels = GetComponentsInChildren<WheelJoint2D>();
	}

	void Update()
	{
	}
}
