using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Drives an opponent toward a target using a NavMeshAgent for direction and six sensor rays for
/// avoidance, and resets itself when stuck; Init must run before FixedUpdate because the component
/// references are only set there.
/// </summary>
public class AIVehicleController : MonoBehaviour
{
	#region Variables

	VehicleMovementBehaviour carController;
	Rigidbody rigid;
	AIVehicleBehaviour aiVehicleBehaviour;
	public NavMeshAgent navigator;

	// The layers that the sensors are interact with
	public LayerMask obstacleLayers = -1;

	// Ray variables.
	float rayInput;
	bool raycasting;
	public int wideRayLength = 20;
	public int tightRayLength = 20;
	public int sideRayLength = 3;
	float resetTime;

	// Input variables.
	float steerInput;
	float gasInput;
	float brakeInput;

	// Car settings.
	public float maximumSpeed = 100f;
	public bool limitSpeed = false;
	public bool smoothedSteer = true;
	float maximumSpeedInBrakeZone;

	// Target and passer variables.
	Transform target;
	public int nextWaypointPassRadius = 40;
	bool inBrakeZone;

	// Lap variables.
	public int lap;
	public int totalWaypointPassed = 0;
	public bool ignoreWaypointNow;
	#endregion

	#region Controller Logic
	void OnEnable()
	{
		resetTime = 0;
	}

	/// <summary>
	/// The navigator is kept at the front wheel's local height and depth, centred on x, so
	/// desiredVelocity is measured from the front of the car rather than its pivot.
	/// </summary>
	void Update()
	{
		// To avoid odd looking the direction. We match the local position of the navigator to our car.
		navigator.transform.localPosition = new Vector3(0, this.carController.frontLeftWheelCollider.transform.localPosition.y, this.carController.frontLeftWheelCollider.transform.localPosition.z);
	}

	/// <summary>
	/// Order matters: Navigation reads rayInput and ignoreWaypointNow from the previous step's
	/// raycasts, and ApplyTorques needs both inputs already computed this step.
	/// </summary>
	void FixedUpdate()
	{
		Navigation();
		FixedRaycasts();

		ApplyTorques();
		Resetting();
	}
	#endregion

	#region Setup Controller

	// We need the target from our main AI controller.
	public void Init(Transform target)
	{
		carController = GetComponent<VehicleMovementBehaviour>();
		rigid = GetComponent<Rigidbody>();
		aiVehicleBehaviour = GetComponent<AIVehicleBehaviour>();
		aiVehicleBehaviour.Init(target);
		this.target = target;
	}
	#endregion

	#region AI Logic

	// This is the main drive logic. We need desired acceleration, left and right vectors and some specific calculations. 
	// Because in this script we can't use "wheel" variables and functions. So we need to calculate left and right vectors separately. 
	void Navigation()
	{
		// Without a target the component disables itself, so FixedUpdate stops running.
		if (!target)
		{
			Debug.LogError("Waypoints Container Couldn't Found!");
			enabled = false;
			return;
		}

		// Normalize Waypoint position vector to direction.
		Vector3 localPosition = transform.InverseTransformPoint(new Vector3(target.position.x, transform.position.y, target.position.z));

		// It can be least -1 max 1. So, at some point, we might need X axis localPosition for checking input sign.
		float localPositionXValue = Mathf.Clamp(transform.InverseTransformDirection(navigator.desiredVelocity).x * 1.5f, -1, 1);

		// Set destination.
		if (navigator.isOnNavMesh)
		{
			// SetDestination is only called while the agent sits on the mesh, because the agent
			// cannot path from off it; steering then uses whatever desiredVelocity it last had.
			navigator.SetDestination(target.position);
		}

		// When reversing, both the path and sensor terms are negated, since turning the wheels the
		// same way moves the nose the opposite way backwards.
		if (carController.direction == 1)
		{
			// We need to subtract/summation ray input from wheel angle towards.
			if (!ignoreWaypointNow)
			{
				// Path steer and sensor steer are summed and clamped; for example 0.6 plus a
				// sensor push of 0.7 gives 1.0, not 1.3.
				steerInput = Mathf.Clamp((localPositionXValue + rayInput), -1f, 1f);
			}
			else
			{
				// With a strong obstacle reading, the path term is dropped so avoidance alone
				// steers.
				steerInput = Mathf.Clamp(rayInput, -1, 1);
			}
		}
		else
		{
			steerInput = Mathf.Clamp((-localPositionXValue - rayInput), -1f, 1f);
		}

		if (!inBrakeZone)
		{
			brakeInput = 0;
		}
		else
		{
			// With a limit of 40 and speed 60 this gives (60-40)/40 = 0.5 brake; at or below the
			// limit Lerp clamps it to 0. A zero limit divides by zero.
			brakeInput = Mathf.Lerp(0, 1, ((carController.Speed - maximumSpeedInBrakeZone) / maximumSpeedInBrakeZone));
		}

		if (!inBrakeZone)
		{

			if (carController.Speed >= 10)
			{

				// If there is no gear change then you'll gonna be faster than before.
				if (!carController.isChangingGear)
				{
					// The result is clamped to 0.75..1, so even sharp turns keep at least three
					// quarters of the throttle.
					gasInput = Mathf.Clamp(1f - (Mathf.Abs(localPositionXValue / 10f) - Mathf.Abs(rayInput / 10)), 0.75f, 1f);
				}
				else
				{
					// Throttle is cut during a gear change in every branch.
					gasInput = 0f;

				}

			}
			else
			{

				// If you at less than 10 KM/H then you're gonna max accelerate.
				if (!carController.isChangingGear)
				{
					gasInput = 1;
				}
				else
				{
					gasInput = 0f;
				}

			}

		}
		else
		{

			if (!carController.isChangingGear)
			{

				// Lerp the gas input to 0 when we are at the maximum speed at brake zone.
				gasInput = Mathf.Lerp(1, 0, carController.Speed / maximumSpeedInBrakeZone);

			}
			else
			{

				gasInput = 0f;

			}

		}

	}

	/// <summary>
	/// Manages the resetting a car by timers.
	/// </summary>
	/// Controls if car needs a force reset or change gear from forward to reverse.
	void Resetting()
	{
		// If car is not moving or moving back at some amount of speed then we need to reset the car.
		if (carController.Speed <= 1 && transform.InverseTransformDirection(rigid.velocity).z < 1)
		{
			resetTime += Time.deltaTime;
		}
		else
		{
			resetTime = 0;
		}

		// First, if reset time is more than 2 seconds.
		if (resetTime >= 2f)
		{
			// If the stucked AI is not visible to the player. Then we can immediately reset him somewhere else 
			if (!CameraController.Instance.IsVisible(transform.position))
			{
				// A car stuck for two seconds out of camera view is removed at once; if it is
				// visible, it reverses instead so the player never sees it vanish.
				aiVehicleBehaviour.Disable();
				Debug.LogWarning("resetTime >= 2");
			}
			else
			{
				carController.direction = -1;
			}
		}

		// A visible car still stuck after three seconds is removed anyway; the timer is cleared
		// first.
		if (resetTime >= 3f)
		{
			resetTime = 0;
			aiVehicleBehaviour.Disable();
			Debug.LogWarning("resetTime >= 3");
		}

		// Reverse ends once the car reaches 25 or after four seconds; because the three-second
		// branch clears the timer, the speed check is what normally ends reverse.
		if (resetTime >= 4f || carController.Speed >= 25f)
		{
			carController.direction = 1;
			resetTime = 0;
		}
	}

	/// <summary>
	/// Fixed Raycasts for obstacle avoidance. Needs improvements. Especially for multi-layered roads.
	/// </summary>
	void FixedRaycasts()
	{
		// From transform.forward for see objects directly forward to car.
		Vector3 fwd = transform.TransformDirection(new Vector3(0, 0, 1));
		// The sensors start at the front wheel height so low obstacles are caught; x and z are
		// taken from localPosition, which equals the world position only when the car has no
		// parent.
		Vector3 sensorStartPos = new Vector3(transform.localPosition.x, carController.frontLeftWheelCollider.transform.position.y, transform.localPosition.z);
		RaycastHit hit;

		bool wideLeftSensorActive = false;
		bool wideRightSensorActive = false;
		bool tightLeftSensorActive = false;
		bool tightRightSensorActive = false;
		bool sideLeftSensorActive = false;
		bool sideRightSensorActive = false;

		float wideLeftInput = 0;
		float wideRightInput = 0;
		float tightLeftInput = 0;
		float tightRightInput = 0;
		float sideLeftInput = 0;
		float sideRightInput = 0;

		Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(25, transform.up) * fwd * wideRayLength, Color.white);
		Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(-25, transform.up) * fwd * wideRayLength, Color.white);
		Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(7, transform.up) * fwd * tightRayLength, Color.white);
		Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(-7, transform.up) * fwd * tightRayLength, Color.white);
		Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(90, transform.up) * fwd * sideRayLength, Color.white);
		Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(-90, transform.up) * fwd * sideRayLength, Color.white);

		// Sensors
		if (Physics.Raycast(sensorStartPos, Quaternion.AngleAxis(25, transform.up) * fwd, out hit, wideRayLength, obstacleLayers) && !hit.collider.isTrigger && !hit.transform.IsChildOf(transform))
		{
			Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(25, transform.up) * fwd * wideRayLength, Color.red);
			// Nearer hits steer harder: a hit at half the ray length gives -0.25, and one at the
			// origin gives -0.5. Triggers and parts of this car are ignored.
			wideLeftInput = Mathf.Lerp(-0.5f, 0, hit.distance / wideRayLength);
			wideLeftSensorActive = true;
		}
		else
		{
			wideLeftInput = 0f;
			wideLeftSensorActive = false;
		}

		if (Physics.Raycast(sensorStartPos, Quaternion.AngleAxis(-25, transform.up) * fwd, out hit, wideRayLength, obstacleLayers) && !hit.collider.isTrigger && !hit.transform.IsChildOf(transform))
		{
			Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(-25, transform.up) * fwd * wideRayLength, Color.red);
			wideRightInput = Mathf.Lerp(0.5f, 0, hit.distance / wideRayLength);
			wideRightSensorActive = true;
		}
		else
		{
			wideRightInput = 0f;
			wideRightSensorActive = false;
		}

		if (Physics.Raycast(sensorStartPos, Quaternion.AngleAxis(7, transform.up) * fwd, out hit, tightRayLength, obstacleLayers) && !hit.collider.isTrigger && !hit.transform.IsChildOf(transform))
		{
			Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(7, transform.up) * fwd * tightRayLength, Color.red);
			// Tight rays weigh twice the wide ones, up to ±1, since they point almost straight
			// ahead.
			tightLeftInput = Mathf.Lerp(-1, 0, hit.distance / tightRayLength);
			tightLeftSensorActive = true;
		}
		else
		{
			tightLeftInput = 0f;
			tightLeftSensorActive = false;
		}

		if (Physics.Raycast(sensorStartPos, Quaternion.AngleAxis(-7, transform.up) * fwd, out hit, tightRayLength, obstacleLayers) && !hit.collider.isTrigger && !hit.transform.IsChildOf(transform))
		{
			Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(-7, transform.up) * fwd * tightRayLength, Color.red);
			tightRightInput = Mathf.Lerp(1, 0, hit.distance / tightRayLength);
			tightRightSensorActive = true;
		}
		else
		{
			tightRightInput = 0f;
			tightRightSensorActive = false;
		}

		if (Physics.Raycast(sensorStartPos, Quaternion.AngleAxis(90, transform.up) * fwd, out hit, sideRayLength, obstacleLayers) && !hit.collider.isTrigger && !hit.transform.IsChildOf(transform))
		{
			Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(90, transform.up) * fwd * sideRayLength, Color.red);
			// Side rays are short, 3 by default, and push the car sideways away from a wall it is
			// scraping.
			sideLeftInput = Mathf.Lerp(-1, 0, hit.distance / sideRayLength);
			sideLeftSensorActive = true;
		}
		else
		{
			sideLeftInput = 0f;
			sideLeftSensorActive = false;
		}

		if (Physics.Raycast(sensorStartPos, Quaternion.AngleAxis(-90, transform.up) * fwd, out hit, sideRayLength, obstacleLayers) && !hit.collider.isTrigger && !hit.transform.IsChildOf(transform))
		{
			Debug.DrawRay(sensorStartPos, Quaternion.AngleAxis(-90, transform.up) * fwd * sideRayLength, Color.red);
			sideRightInput = Mathf.Lerp(1, 0, hit.distance / sideRayLength);
			sideRightSensorActive = true;
		}
		else
		{
			sideRightInput = 0f;
			sideRightSensorActive = false;
		}

		if (wideLeftSensorActive || wideRightSensorActive || tightLeftSensorActive || tightRightSensorActive || sideLeftSensorActive || sideRightSensorActive)
		{
			raycasting = true;
		}
		else
		{
			raycasting = false;
		}

		if (raycasting)
		{
			// Opposite sensors cancel, so hits of equal strength on both sides give no steer at
			// all.
			rayInput = wideLeftInput + tightRightInput + tightLeftInput + wideRightInput + sideLeftInput + sideRightInput;
		}
		else
		{
			rayInput = 0f;
		}

		// Above 0.5 the obstacle wins over the path for the next Navigation call.
		if (raycasting && Mathf.Abs(rayInput) > 0.5f)
		{
			ignoreWaypointNow = true;
		}
		else
		{
			ignoreWaypointNow = false;
		}
	}
	#endregion

	#region Applying Torques
	/// <summary>
	/// Applys all the torques.
	/// </summary>
	void ApplyTorques()
	{

		// For gas input, Speed limiter is needed or not.
		if (carController.direction == 1)
		{

			if (!limitSpeed)
			{
				carController.gasInput = gasInput;
			}
			else
			{
				// Lerp(10,0,s) stays at 1 after Clamp01 until speed reaches 90% of maximumSpeed,
				// then falls to 0 at the maximum; for example, at 95 of 100 the throttle is
				// halved.
				carController.gasInput = gasInput * Mathf.Clamp01(Mathf.Lerp(10, 0, carController.Speed / maximumSpeed));
			}

		}
		else
		{

			carController.gasInput = 0;

		}

		// For steer input. Lerping the steerInput makes smoothed turning. But sometimes you might need to fast reaction, that's yours.
		if (smoothedSteer)
		{
			// Time.deltaTime*20 moves about 40% of the way to the target each 0.02 s physics step.
			carController.steerInput = Mathf.Lerp(carController.steerInput, steerInput, Time.deltaTime * 20);
		}
		else
		{
			carController.steerInput = steerInput;
		}

		// For brake input.
		if (carController.direction == 1)
		{
			carController.brakeInput = brakeInput;
		}
		else
		{
			// When reversing, the gas value drives the brake input; gasInput to the controller is
			// 0 in that case.
			carController.brakeInput = gasInput;
		}

	}
	#endregion

}
