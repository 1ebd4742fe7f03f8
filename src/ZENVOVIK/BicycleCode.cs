/*
 * Rides a bicycle from the on-screen joystick while the player is on it. MainManager hides the
 * player, shows currentCycleRider and sets isPlayerRiding when he gets on; when he gets off it puts
 * him at pedExit, hides the rider and stops the bike. While ridden, pushing the joystick forward
 * speeds the bike up toward maxSpeed, pulling it back brakes and then reverses slowly, letting go
 * lets it roll to a stop, and sideways turns it, more sharply the faster it goes. The bike moves
 * bikeSpeed units per second along its forward direction.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK
{
	public class BicycleCode : MonoBehaviour
	{
		/// <summary>
		/// True while the player rides this bike.
		/// </summary>
		[HideInInspector]
		public bool isPlayerRiding = false;

		/// <summary>
		/// The seated rider model, shown while the player rides.
		/// </summary>
		public GameObject currentCycleRider;

		/// <summary>
		/// Where the player is put when he gets off.
		/// </summary>
		public Transform pedExit;

		/// <summary>
		/// Current speed in units per second; negative while reversing.
		/// </summary>
		[HideInInspector]
		public float bikeSpeed = 0;

		/// <summary>
		/// Top speed forward, top speed backward, speed gained per second at full joystick,
		/// speed lost per second when braking and when rolling freely, and the turn rate in
		/// degrees per second at top speed.
		/// </summary>
		public float maxSpeed = 10.0f;
		public float maxReverseSpeed = 2.0f;
		public float acceleration = 4.0f;
		public float brakeDeceleration = 8.0f;
		public float rollingDeceleration = 2.0f;
		public float turnSpeed = 90.0f;

		void Update()
		{
			if (isPlayerRiding)
			{
				float vertical = CrossPlatformInputManager.GetAxis("Joystick_Vertical");
				float horizontal = CrossPlatformInputManager.GetAxis("Joystick_Horizontal");

				if (vertical > 0.1f)
				{
					// Pedalling: up toward the speed the joystick asks for.
					float targetSpeed = maxSpeed * vertical;
					if (bikeSpeed < targetSpeed)
					{
						bikeSpeed += acceleration * vertical * Time.deltaTime;
						if (bikeSpeed > targetSpeed)
						{
							bikeSpeed = targetSpeed;
						}
					}
					else
					{
						bikeSpeed = Mathf.Lerp(bikeSpeed, targetSpeed, Time.deltaTime);
					}
				}
				else if (vertical < -0.1f)
				{
					// Braking, then backing up slowly once stopped.
					if (bikeSpeed > 0)
					{
						bikeSpeed -= brakeDeceleration * -vertical * Time.deltaTime;
						if (bikeSpeed < 0)
						{
							bikeSpeed = 0;
						}
					}
					else
					{
						bikeSpeed -= acceleration * -vertical * Time.deltaTime;
						if (bikeSpeed < -maxReverseSpeed)
						{
							bikeSpeed = -maxReverseSpeed;
						}
					}
				}
				else
				{
					// Rolling freely toward a stop.
					if (bikeSpeed > 0)
					{
						bikeSpeed -= rollingDeceleration * Time.deltaTime;
						if (bikeSpeed < 0)
						{
							bikeSpeed = 0;
						}
					}
					else if (bikeSpeed < 0)
					{
						bikeSpeed += rollingDeceleration * Time.deltaTime;
						if (bikeSpeed > 0)
						{
							bikeSpeed = 0;
						}
					}
				}

				// A standing bike does not turn; turning follows the direction of travel.
				float speedFactor = 0;
				if (maxSpeed > 0)
				{
					speedFactor = Mathf.Clamp(bikeSpeed / maxSpeed, -1, 1);
				}
				transform.Rotate(new Vector3(0, turnSpeed * horizontal * speedFactor * Time.deltaTime, 0));

				transform.position += bikeSpeed * Time.deltaTime * transform.forward;
			}
		}
	}
}
