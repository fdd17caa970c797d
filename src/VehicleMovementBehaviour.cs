/*
 * Drives a four-wheel rigidbody vehicle from gas, brake and steer inputs stored by SetInput.
 * Update runs the automatic gearbox (including entering and leaving reverse) and the flip
 * recovery, and FixedUpdate applies engine torque, brakes, anti-roll forces, drift countersteer,
 * the rev limiter, steering and the optional steer and traction helpers. Gear state (currentGear,
 * direction, isChangingGear) is shared between the gearbox, the ChangingGear coroutine and the
 * torque code. Init should run before the first physics step so the steering limit and generated
 * gear curves exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleMovementBehaviour : BaseMonoBehaviour
{
    [Header("Components")]
    public Rigidbody rb;

    // Wheel transforms are the actual models that'll spin
    public Transform frontLeftWheelTransform;
    public Transform frontRightWheelTransform;
    public Transform rearLeftWheelTransform;
    public Transform rearRightWheelTransform;

    public VehicleWheelBehaviour frontLeftWheelCollider;
    public VehicleWheelBehaviour frontRightWheelCollider;
    public VehicleWheelBehaviour rearLeftWheelCollider;
    public VehicleWheelBehaviour rearRightWheelCollider;

    public List<VehicleWheelBehaviour> allWheelColliders;


    // Make a root GameObject that is a child of your car and b below the rigidbody in the inspector and drag it in this slot
    public Transform centerOfMass; 
    // This effects how the car steers, transform.localEulerAngles would work
    public Transform velocityDirection;
    // This effects how fast the car changes directions
    public Transform steeringDirection;
    #region Variables

    public TractionType tractionType = TractionType.RWD;
    public bool autoGenerateGearCurves = true;
    public bool autoGenerateTargetSpeedsForChangingGear = true;
    public int totalGears = 6;

    [Header("Settings")]
    public bool AIController;
    public AnimationCurve[] engineTorqueCurve;
    public float[] targetSpeedForGear;
    public float[] maxSpeedForGear;
    public int currentGear;
    public float currentSpeed;
    [Range(0f, 0.5f)]
    public float gearShiftingDelay;
    public bool isChangingGear;
    public float gasInput;
    public float brakeInput;
    public float steerInput;
    [Range(0.5f, 20f)]
    public float maxAngularVelocity = 8f;

    public bool steeringHelper = true;
    [Range(0f,1f)]
    public float steerHelperLinearVelStrength = 0.1f;
    [Range(0f, 1f)]
    public float steerHelperAngularVelStrength = 0.1f;
    public bool tractionHelper = true;
    [Range(0f, 1f)]
    public float tractionHelperStrength = 0.1f;

    [Header("Variables")]
    public float engineTorque = 3000f;
    public float brakeTorque = 2500f;
    public float maxEngineRPM = 7000f;
    public float minEngineRPM = 1000f;

    [Range(0.75f, 2f)]
    public float engineInertia = 1f;
    public bool useRevLimiter = true;
    public float maxSteerAngle = 60f;
    public float maxHighSpeedSteerAngle = 20f;
    public float maxHighSpeedSteerAngleAtSpeed = 70f;
    public float antiRollFrontHorizontal = 7000f;
    public float antiRollRearHorizontal = 7000f;
    public float antiRollVertical = 2500f;
    public float maxSpeed = 800f;
    public float realMaxSpeed = 40f;

    /// <summary>
    /// 1 drives forward and -1 reverses; SetCurrentGear is the only method here that changes it.
    /// </summary>
    public int direction = 1;

    private float resetTime = 0f;
    private float initialSteerAngle = 0;
    private Quaternion rot = Quaternion.identity;

    /// <summary>
    /// Speed is in km/h, so at the default 40 any speed above 40 km/h makes ApplyMotorTorque send
    /// zero torque.
    /// </summary>
    private bool OverTorque
    {
        get
        {
            if (Speed > realMaxSpeed)
                return true;
            return false;
        }
    }

    /// <summary>
    /// In reverse (direction -1) the pedals swap, so the brake input becomes throttle; throttle is
    /// also zero while a gear change is pending or the rev limiter has cut the gas.
    /// </summary>
    private float GasInput
    {
        get
        {
            if (isChangingGear || cutGas)
                return 0;

            return direction == 1 ? Mathf.Clamp01(gasInput) : Mathf.Clamp01(brakeInput);
        }
        set
        {
            gasInput = value;
        }
    }

    /// <summary>
    /// Mirror of GasInput: in reverse the gas input brakes, and braking is zeroed whenever the rev
    /// limiter has cut the gas.
    /// </summary>
    private float BrakeInput
    {
        get
        {
            if (cutGas)
                return 0;

            return direction == 1 ? Mathf.Clamp01(brakeInput) : Mathf.Clamp01(gasInput);
        }
        set
        {
            brakeInput = value;
        }
    }
    #region engineControll

    private float engineRPM = 0f;
    private float rawEngineRPM = 0f;

    public float Speed
    {
        get
        {
            // Rigidbody velocity is in m/s, and multiplying by 3.6 gives km/h; every speed
            // threshold in this class compares against this value.
            return rb.velocity.magnitude * 3.6f;
        }
    }
    #endregion
    #endregion

    #region Start && Attachments

    public void Init(Rigidbody rb)
    {
        this.rb = rb;

        // ApplyEngine overwrites maxSteerAngle every physics step, so the configured low-speed
        // limit is kept here as the start of that blend.
        initialSteerAngle = maxSteerAngle;

        if (autoGenerateGearCurves)
            GenerateGearCurves();
    }

    void OnEnable()
    {
        isChangingGear = false;
    }

    void Update()
    {
        // Reapplied every frame so the inspector value takes effect while running.
        rb.maxAngularVelocity = maxAngularVelocity;

        currentSpeed = Speed;

        ApplyGearBox();

        ResetCar();
    }

    void FixedUpdate()
    {
        ApplyEngine();

        ApplyBraking();

        ApplyAntiRollBars();

        ApplyDrift();

        ApplyRevLimiter();

        ApplySteering(frontLeftWheelCollider);
        ApplySteering(frontRightWheelCollider);

        if (steeringHelper)
            ApplySteerHelper();

        if (tractionHelper)
            ApplyTractionHelper();

        // The marker's world position is converted to body space every step, so moving the marker
        // moves the centre of mass.
        rb.centerOfMass = transform.InverseTransformPoint(centerOfMass.transform.position);
    }
    #endregion

    public void SetInput(InputData inputData)
    {
        steerInput = inputData.steer;
        brakeInput = inputData.brake;
        gasInput = inputData.gas;
    }

    #region Car control

    public void ApplyEngine()
    {
        // Steering limit blends toward the high-speed limit, and Lerp clamps its factor; with the
        // defaults at 35 km/h the factor is 0.5, giving 60 to 20 → 40 degrees.
        maxSteerAngle = Mathf.Lerp(initialSteerAngle, maxHighSpeedSteerAngle, Speed / maxHighSpeedSteerAngleAtSpeed);

        // Target RPM is the averaged rear-wheel speed as a fraction of the current gear's maximum
        // speed, times 110% of max RPM, approached by engineInertia*100 per step. Example: both
        // rear wheels at 50, gear maximum 100 → 0.5 → target 3850 RPM with the 7000 default.
        rawEngineRPM = Mathf.Clamp(Mathf.MoveTowards(rawEngineRPM, maxEngineRPM * 1.1f * Mathf.Clamp01(Mathf.Lerp(0, 1, ((rearLeftWheelCollider.wheelRPMToSpeed + rearRightWheelCollider.wheelRPMToSpeed) * direction) / 2 / maxSpeedForGear[currentGear])), engineInertia * 100), 0f, maxEngineRPM * 1.1f);

        // Smoothing follows faster at high RPM: the blend factor rises from 5 to 50 times the
        // fixed step as raw RPM nears the maximum.
        engineRPM = Mathf.Lerp(engineRPM, rawEngineRPM, Mathf.Lerp(Time.fixedDeltaTime * 5, Time.fixedDeltaTime * 50, rawEngineRPM / maxEngineRPM));

        switch (tractionType)
        {
            case TractionType.FWD:

                ApplyMotorTorque(frontLeftWheelCollider, engineTorque);
                ApplyMotorTorque(frontRightWheelCollider, engineTorque);
                break;

            case TractionType.RWD:

                ApplyMotorTorque(rearLeftWheelCollider, engineTorque);
                ApplyMotorTorque(rearRightWheelCollider, engineTorque);
                break;

            case TractionType.AWD:

                // All-wheel drive splits the torque so each wheel gets half of engineTorque.
                ApplyMotorTorque(frontLeftWheelCollider, engineTorque / 2);
                ApplyMotorTorque(frontRightWheelCollider, engineTorque / 2);
                ApplyMotorTorque(rearLeftWheelCollider, engineTorque / 2);
                ApplyMotorTorque(rearRightWheelCollider, engineTorque / 2);
                break;
        }
    }

    public void ApplyBraking()
    {
        // Front wheels take full brake torque and rear wheels half, e.g. 2500 front and 1250 rear
        // at full pedal.
        ApplyBrakeTorque(frontLeftWheelCollider, brakeTorque * Mathf.Clamp(BrakeInput, 0, 1));
        ApplyBrakeTorque(frontRightWheelCollider, brakeTorque * Mathf.Clamp(BrakeInput, 0, 1));

        ApplyBrakeTorque(rearLeftWheelCollider, brakeTorque * Mathf.Clamp(BrakeInput, 0, 1) / 2);
        ApplyBrakeTorque(rearRightWheelCollider, brakeTorque * Mathf.Clamp(BrakeInput, 0, 1) / 2);
    }

    public void ApplySteering(VehicleWheelBehaviour wc)
    {
        // The drift angle from ApplyDrift is added to the player's steer as countersteer; e.g.
        // limit 40, steer 0.5, drift 0.3 → 32 degrees, always clamped to the limit.
        wc.WheelCollider.steerAngle = Mathf.Clamp(maxSteerAngle * (steerInput + driftAngle), -maxSteerAngle, maxSteerAngle);
    }



    /// <summary>
    /// Pushes each axle's more-extended wheel down and its compressed wheel up, then does the same
    /// front-to-rear on each side. Travel is the suspension extension as a fraction of
    /// suspensionDistance, and an airborne wheel counts as fully extended (1). Example: left 0.6,
    /// right 0.4 at 7000 → 1400 down on the left, 1400 up on the right. Forces go only to grounded
    /// wheels.
    /// </summary>
    public void ApplyAntiRollBars()
    {
        WheelHit hit;
        float travelL = 1.0f;
        float travelR = 1.0f;

        bool groundedL = frontLeftWheelCollider.WheelCollider.GetGroundHit(out hit);

        if (groundedL)
            travelL = (-frontLeftWheelCollider.transform.InverseTransformPoint(hit.point).y - frontLeftWheelCollider.WheelCollider.radius) / frontLeftWheelCollider.WheelCollider.suspensionDistance;

        bool groundedR = frontRightWheelCollider.WheelCollider.GetGroundHit(out hit);

        if (groundedR)
            travelR = (-frontRightWheelCollider.transform.InverseTransformPoint(hit.point).y - frontRightWheelCollider.WheelCollider.radius) / frontRightWheelCollider.WheelCollider.suspensionDistance;

        float antiRollForce = (travelL - travelR) * antiRollFrontHorizontal;

        if (groundedL)
            rb.AddForceAtPosition(frontLeftWheelCollider.transform.up * -antiRollForce, frontLeftWheelCollider.transform.position);

        if (groundedR)
            rb.AddForceAtPosition(frontRightWheelCollider.transform.up * antiRollForce, frontRightWheelCollider.transform.position);

        float travelL2 = 1.0f;
        float travelR2 = 1.0f;

        bool groundedL2 = rearLeftWheelCollider.WheelCollider.GetGroundHit(out hit);

        if (groundedL2)
            travelL2 = (-rearLeftWheelCollider.transform.InverseTransformPoint(hit.point).y - rearLeftWheelCollider.WheelCollider.radius) / rearLeftWheelCollider.WheelCollider.suspensionDistance;

        bool groundedR2 = rearRightWheelCollider.WheelCollider.GetGroundHit(out hit);

        if (groundedR2)
            travelR2 = (-rearRightWheelCollider.transform.InverseTransformPoint(hit.point).y - rearRightWheelCollider.WheelCollider.radius) / rearRightWheelCollider.WheelCollider.suspensionDistance;

        float antiRollForce2 = (travelL2 - travelR2) * antiRollRearHorizontal;

        if (groundedL2)
            rb.AddForceAtPosition(rearLeftWheelCollider.transform.up * -antiRollForce2, rearLeftWheelCollider.transform.position);

        if (groundedR2)
            rb.AddForceAtPosition(rearRightWheelCollider.transform.up * antiRollForce2, rearRightWheelCollider.transform.position);

        // Vertical

        float antiRollForce3 = (travelL - travelL2) * antiRollVertical;

        if (groundedL)
            rb.AddForceAtPosition(frontLeftWheelCollider.transform.up * -antiRollForce3, frontLeftWheelCollider.transform.position);

        if (groundedL2)
            rb.AddForceAtPosition(rearLeftWheelCollider.transform.up * antiRollForce3, rearLeftWheelCollider.transform.position);

        float antiRollForce4 = (travelR - travelR2) * antiRollVertical;

        if (groundedR)
            rb.AddForceAtPosition(frontRightWheelCollider.transform.up * -antiRollForce4, frontRightWheelCollider.transform.position);

        if (groundedR2)
            rb.AddForceAtPosition(rearRightWheelCollider.transform.up * antiRollForce4, rearRightWheelCollider.transform.position);
    }

    /// <summary>
    /// Handles gear and direction
    /// </summary>
    public void ApplyGearBox()
    {

        // Only player-driven cars switch into and out of reverse here; an AI controller is left to
        // pick direction itself.
        if (!AIController)
        {

            // Holding brake above 0.9 while barely moving forward (under 1 m/s in the car's own
            // forward axis) requests reverse, which SetCurrentGear maps to gear 0 with direction
            // -1.
            if ((brakeInput > 0.9f) && transform.InverseTransformDirection(rb.velocity).z < 1 && !isChangingGear && direction != -1)
            {
                // StartCoroutine runs the coroutine up to its first yield at once, so
                // isChangingGear is already true for the shift checks below in this same call.
                StartCoroutine(ChangingGear(-1));
            }
            else if ((brakeInput < 0.1f) && transform.InverseTransformDirection(rb.velocity).z > -1f && direction == -1 && !isChangingGear)
            {
                StartCoroutine(ChangingGear(0));
            }
        }

        // Upshift at 70% of the current gear's target speed; with defaults (800, 6 gears) the
        // first target is 120, so the shift comes at 84 km/h. The last gear has no target entry,
        // which is why the check stops below totalGears - 1.
        if ((currentGear < (totalGears - 1)) && !isChangingGear && Speed >= (targetSpeedForGear[currentGear] * 0.7f) && frontLeftWheelCollider.rpm > 0)
            StartCoroutine(ChangingGear(currentGear + 1));

        // Any gear above 0 that drops below half the previous gear's target speed shifts down one
        // gear.
        if ((currentGear > 0) && !isChangingGear && Speed < (targetSpeedForGear[currentGear - 1] * 0.5f) && direction != -1)
            StartCoroutine(ChangingGear(currentGear - 1));
    }

    /// <summary>
    /// Runs only when every wheel has ground contact; otherwise it returns before oldRotation is
    /// updated.
    /// </summary>
    public void ApplySteerHelper()
    {
        for (int i = 0; i < allWheelColliders.Count; i++)
        {
            WheelHit wheelHit;

            allWheelColliders[i].WheelCollider.GetGroundHit(out wheelHit);

            if (wheelHit.normal == new Vector3(0, 0, 0))
                return; // wheels arent on the ground so dont realign the rigidbody velocity
        }

        Vector3 ang = rb.angularVelocity;

        // Yaw rate (rad/s) scaled by forward speed clamped to ±1 m/s, converted to degrees, so the
        // effect fades out near standstill.
        velocityAngle = ang.y * Mathf.Clamp(transform.InverseTransformDirection(rb.velocity).z, -1f, 1f) * Mathf.Rad2Deg;

        // velocityDirection eases toward a third of that angle, clamped to ±45 degrees, at 20
        // times the fixed step per update.
        velocityDirection.localRotation = Quaternion.Lerp(velocityDirection.localRotation, Quaternion.AngleAxis(Mathf.Clamp(velocityAngle / 3f, -45, 45), Vector3.up), Time.fixedDeltaTime * 20f);

        steeringDirection.localRotation = Quaternion.Euler(0, frontLeftWheelCollider.steerAngle, 0);

        int sign = 1;

        if (steeringDirection.localRotation.y > velocityDirection.localRotation.y)
            sign = 1;
        else
            sign = -1;

        // Signed gap between where the wheels point and where the body is turning; the sign comes
        // from comparing the quaternions' y components.
        float actualRotAngle = Quaternion.Angle(velocityDirection.localRotation, steeringDirection.localRotation) * sign;

        // torque that rotates the body to the correct direction. 500 is just a multiplier that makes it stronger
        var rotStrengthCalc = (actualRotAngle * ((Mathf.Clamp(transform.InverseTransformDirection(rb.velocity).z, -10, 10) / 500) * steerHelperAngularVelStrength));

        // VelocityChange adds angular speed directly regardless of mass. Example: 10 degrees, 10
        // m/s forward, strength 0.1 → 10 × 0.02 × 0.1 = 0.02 rad/s.
        rb.AddRelativeTorque(Vector3.up * rotStrengthCalc, ForceMode.VelocityChange);

        // the car will have a tendency to go foward, this counters that
        if (Mathf.Abs(oldRotation - transform.eulerAngles.y) < 10)
        {
            var turnadjust = (transform.eulerAngles.y - oldRotation) * (steerHelperLinearVelStrength / 2f);

            var velRotation = Quaternion.AngleAxis(turnadjust, Vector3.up);

            // The velocity turns by half of the yaw change times the strength, e.g. 2 degrees at
            // 0.1 → 0.1 degrees.
            rb.velocity = velRotation * rb.velocity;
        }

        oldRotation = transform.eulerAngles.y;

    }

    private Vector3 localVector;
    private float oldRotation;
    public float velocityAngle;
    private float angle, angularVelo, driftAngle;

    /// <summary>
    /// Lowers front sideways grip while countersteering, so a spinning car can recover instead of
    /// snapping back.
    /// </summary>
    private void ApplyTractionHelper()
    {
        Vector3 v = rb.velocity;

        v -= transform.up * Vector3.Dot(v, transform.up);
        v.Normalize();
        // Signed slip angle in radians between the heading and the horizontal velocity; at
        // standstill Normalize yields zero, the angle is 0 and stiffness stays 1.
        angle = -Mathf.Asin(Vector3.Dot(Vector3.Cross(transform.forward, v), transform.up));
        angularVelo = rb.angularVelocity.y;

        // A negative product means the wheel is steered against the slide; grip then drops by
        // strength times yaw rate, e.g. 0.1 × 3 rad/s → 0.7.
        if (angle * frontLeftWheelCollider.steerAngle < 0)
            frontLeftWheelCollider.tractionHelpedSidewaysStiffness = 1 - Mathf.Clamp01(tractionHelperStrength * Mathf.Abs(angularVelo));
        else
            frontLeftWheelCollider.tractionHelpedSidewaysStiffness = 1;

        if (angle * frontRightWheelCollider.steerAngle < 0)
            frontRightWheelCollider.tractionHelpedSidewaysStiffness = 1 - Mathf.Clamp01(tractionHelperStrength * Mathf.Abs(angularVelo));
        else
            frontRightWheelCollider.tractionHelpedSidewaysStiffness = 1;
    }

    public void ApplyRevLimiter()
    {
        // Hysteresis: gas is cut at 105% of max RPM and returns only below 100%, e.g. cut at 7350,
        // restored under 7000, unchanged in between.
        if (useRevLimiter && engineRPM >= maxEngineRPM * 1.05f)
            cutGas = true;
        else if (engineRPM < maxEngineRPM)
            cutGas = false;
    }

    private bool cutGas;

    public void ApplyDrift()
    {
        WheelHit tempHit;
        rearRightWheelCollider.WheelCollider.GetGroundHit(out tempHit);

        // Only the rear-right wheel is sampled; sideways slip beyond 0.25 above 1 km/h counts as
        // drifting.
        if (Speed > 1 && Mathf.Abs(tempHit.sidewaysSlip) > 0.25f)
        {
            driftAngle = tempHit.sidewaysSlip * 0.75f;

        }
        else
        {
            driftAngle = 0;

        }
    }

    #endregion

    #region Tools
    void ApplyMotorTorque(VehicleWheelBehaviour wc, float torque)
    {
        if (OverTorque)
            torque = 0f;

        // The torque curve is read at the wheel's speed times direction and the result multiplied
        // by direction again, so reverse reads the same curve at positive speed but pushes
        // backwards.
        wc.WheelCollider.motorTorque = torque * GasInput * (engineTorqueCurve[currentGear].Evaluate(wc.wheelRPMToSpeed * direction) * direction);
    }

    void ApplyBrakeTorque(VehicleWheelBehaviour wc, float brake)
    {
        wc.WheelCollider.brakeTorque = brake;
    }

    /// <summary>
    /// Builds the gear speed tables and one torque-versus-speed curve per gear from maxSpeed and
    /// totalGears, then selects gear 0 forward.
    /// </summary>
    void GenerateGearCurves()
    {
        maxSpeedForGear = new float[totalGears];
        targetSpeedForGear = new float[totalGears - 1];

        for (int i = 0; i < totalGears; i++)
        {
            // Gears spread evenly up to 110% of maxSpeed; with defaults gear 0 tops out near 146.7
            // and gear 5 at 880.
            maxSpeedForGear[i] = Mathf.Lerp(0, maxSpeed * 1.1f, (float)(i + 1) / (float)totalGears);
        }

        if (autoGenerateTargetSpeedsForChangingGear)
        {
            for (int i = 0; i < (totalGears - 1); i++)
            {
                // One target per gear except the last, so this array is one shorter than
                // maxSpeedForGear.
                targetSpeedForGear[i] = Mathf.Lerp(0, (maxSpeed * 0.9f), (float)(i + 1) / (float)totalGears);
            }
        }

        engineTorqueCurve = new AnimationCurve[totalGears];

        SetCurrentGear(0);

        for (int i = 0; i < engineTorqueCurve.Length; i++)
        {
            // Each curve starts with a key at speed 0 that MoveKey below replaces rather than
            // duplicates.
            engineTorqueCurve[i] = new AnimationCurve(new Keyframe(0, 1));
        }

        for (int i = 0; i < totalGears; i++)
        {
            if (i != 0)
            {
                // Higher gears start weaker, rise to a mid-range peak, fade to 0.05 and then go to
                // -3, which the Clamp wrap mode holds beyond the last key. Example gear 1 of 6
                // with maxSpeed 800: starts 0.683, peaks 0.917 at 100, 0.05 at 333.3, -3 at 533.3.
                engineTorqueCurve[i].MoveKey(0, new Keyframe(0, Mathf.Lerp(1f, 0.05f, (float)(i + 1) / (float)totalGears)));
                engineTorqueCurve[i].AddKey(Mathf.Lerp(0, maxSpeed * 0.75f, (float)i / (float)totalGears), Mathf.Lerp(1f, 0.5f, (float)i / (float)totalGears));
                engineTorqueCurve[i].AddKey(Mathf.Lerp(0, maxSpeed * 1.25f, (float)(i + 1) / (float)totalGears), 0.05f);
                engineTorqueCurve[i].AddKey(Mathf.Lerp(0, maxSpeed, (float)(i + 1) / (float)totalGears) * 2f, -3f);

                engineTorqueCurve[i].postWrapMode = WrapMode.Clamp;
            }

            else
            {
                // First gear gets extra launch torque: 2 at rest, 2.5 at a fifth of its top speed,
                // 0 at its top speed.
                engineTorqueCurve[i].MoveKey(0, new Keyframe(0, 2));
                engineTorqueCurve[i].AddKey(maxSpeedForGear[i] / 5f, 2.5f);
                engineTorqueCurve[i].AddKey(maxSpeedForGear[i], 0f);

                engineTorqueCurve[i].postWrapMode = WrapMode.Clamp;
            }
        }
    }

    /// <summary>
    /// Throttle stays cut for gearShiftingDelay seconds while isChangingGear is true, and that flag
    /// also blocks any further shift request until this finishes.
    /// </summary>
    IEnumerator ChangingGear(int gear)
    {
        isChangingGear = true;

        yield return new WaitForSeconds(gearShiftingDelay);

        SetCurrentGear(gear);

        isChangingGear = false;
    }


    /// <summary>
    /// Counts time spent rolled over by more than 60 degrees while under 5 km/h; after 3 seconds
    /// the car is set upright with zero rotation (heading too) and raised 3 units.
    /// </summary>
    void ResetCar()
    {
        if (Speed < 5 && !rb.isKinematic)
        {
            if (transform.eulerAngles.z < 300 && transform.eulerAngles.z > 60)
            {
                resetTime += Time.deltaTime;

                if (resetTime > 3)
                {
                    transform.rotation = Quaternion.identity;
                    transform.position = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);

                    resetTime = 0;
                }
            }
        }
        else
            resetTime = 0;
    }

    void SetCurrentGear(int gear)
    {
        // -1 stands for reverse: reverse reuses gear 0's curve and speeds with direction flipped.
        if (gear == -1)
        {
            currentGear = 0;
            direction = -1;
            return;
        }

        currentGear = gear;
        direction = 1;
    }
    #endregion
}
