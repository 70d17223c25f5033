/*
 * Drives a four-wheel bus through Unity WheelColliders. Motor torque goes to the two rear
 * colliders, the two front ones steer, and the visible wheel meshes are moved to match. Each
 * frame, Update derives a speed from the rear-left collider's rpm and reads touches over UI
 * buttons, which it tells apart by tag using an EventSystem raycast. From them it sets torque,
 * brake torque and steer angle, then repositions the wheel meshes and sets the engine pitch.
 * Controle, ControleCar, HandBrake and BackLight are public entry points that read keyboard axes,
 * the Jump button or a button tag and write the same collider and light fields. SetValues, called
 * from Start, captures the friction stiffness that HandBrake restores on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class busController : MonoBehaviour
{
    /// <summary>
    /// Assigned once to the bus Rigidbody's centerOfMass in Start, so later edits to this vector
    /// have no effect until it is assigned again.
    /// </summary>
    public Vector3 car_vect_Cmass;
    public GameObject bus;
    /// <summary>
    /// Set true when an accelerate or brake touch begins and cleared when a pedal release applies
    /// coasting brake torque; ControleCar only drives or steers while it is true.
    /// </summary>
    public bool getTouch;
    public WheelCollider Wheel_FL;
    public WheelCollider Wheel_FR;
    public WheelCollider Wheel_BL;
    public WheelCollider Wheel_BR;
    public Transform Wheel_FL_Transform;
    public Transform Wheel_FR_Transform;
    public Transform Wheel_BL_Transform;
    public Transform Wheel_BR_Transform;
    public float currentSpeed;
    public GameObject back_light_object;
    public Material idle_light_material;
    public Material brake_light_material;
    public Material reverse_light_material;
    /// <summary>
    /// Set from the Jump button by HandBrake; while it is true, the torque conditions in Update,
    /// Controle and ControleCar skip motor torque.
    /// </summary>
    public bool isBrake;
    /// <summary>
    /// Normal stiffness values copied from the rear-right collider by SetValues; HandBrake writes
    /// them back to both rear wheels when the handbrake is released.
    /// </summary>
    float mySidewayFriction;
    float myForwardFriction;
    /// <summary>
    /// Reduced stiffness used while the handbrake is held and the body's velocity magnitude is
    /// above 1.
    /// </summary>
    float slipSidewayFriction;
    float slipForwardFriction;
    /// <summary>
    /// Read by EngineSound as ascending speed limits of pitch bands; each entry is the top of one
    /// band and the previous entry is its bottom.
    /// </summary>
    public int[] gearRatio;
    public float currentSteerAngel;
    public float speedFactor;
    public int accelerat_force;
    public int brake_force;
    /// <summary>
    /// Set when an accelerate or brake touch ends; later in the same touch iteration it triggers
    /// the coasting brake torque and is cleared again, together with getTouch.
    /// </summary>
    bool state;
    /// <summary>
    /// Set when a pedal is pressed against the direction of travel, for example accelerate below a
    /// speed of -5; the same iteration applies brake torque 180 to the rear wheels and clears it.
    /// </summary>
    bool fullBrake;

    /// <summary>
    /// Velocity magnitude at which steering narrows fully to highSteerAngel; speedFactor is
    /// velocity divided by this value.
    /// </summary>
    public float lowSteerAtSpeed = 40.0f;
    public float lowSteerAngel = 20.0f;
    public float highSteerAngel = 10.0f;
    /// <summary>
    /// Applied as rear brake torque when drive input stops, in Update on pedal release and in
    /// Controle when no Vertical key is held.
    /// </summary>
    public float decelerationSpeed = 40.0f;
    public float topSpeed = 40.0f;                                   // Maximum speed
    public float maxReverseSpeed = 10.0f;                           // Meximum Reverse Speed
    /// <summary>
    /// Used in place of π in the speed formula shared by Update, Controle and ControleCar.
    /// </summary>
    public float PI = 3.0f;
    public float maxTorque = 20.0f;
    /// <summary>
    /// Put on both front wheels while the handbrake is held.
    /// </summary>
    public float maxBrakeTorque = 1000.0f;

    private void Start()
    {
        bus.GetComponent<Rigidbody>().centerOfMass = car_vect_Cmass;
        // Must run before HandBrake's release branch, otherwise the rear stiffness would be
        // restored to the zero default of the stored floats.
        SetValues();
    }

    private void FixedUpdate()
    {
    }
    private void Awake()
    {
        // Tracks several touches at once, so a pedal and a steering button can be held together;
        // Update handles every active touch in turn.
        Input.multiTouchEnabled = true;
    }
    private void Update()
    {
        //  For getting current speed of car
        currentSpeed = 2 * PI * Wheel_BL.radius * Wheel_BL.rpm * 60 / 1000;
        // Example: radius 0.5, rpm 100 and PI 3 give 2·3·0.5·100·60/1000 = 18, rounded to a whole
        // number; negative rpm gives a negative speed, which the reverse checks rely on.
        currentSpeed = Mathf.Round(currentSpeed);

        speedFactor = bus.GetComponent<Rigidbody>().velocity.magnitude / lowSteerAtSpeed;    //  For speed factor we check our car velocity with its lowSteerAtSpeed
        // Lerp clamps speedFactor to 0..1, so with the defaults a velocity of 20 gives factor 0.5
        // and 15 degrees, while 40 or more stays at 10 degrees.
        currentSteerAngel = Mathf.Lerp(lowSteerAngel, highSteerAngel, speedFactor);          //  For current steering we are linear interpolate between lowSteerAngel nd highSteerAngel

        // Example: 60 rpm at deltaTime 0.02 turns the mesh 60/60·360·0.02 = 7.2 degrees this frame.
        Wheel_FL_Transform.Rotate(Wheel_FL.rpm / 60 * 360 * Time.deltaTime, 0, 0);       //  this code is for wheel and tyre rotation and it is optional
        Wheel_FR_Transform.Rotate(Wheel_FR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        Wheel_BL_Transform.Rotate(Wheel_BL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        Wheel_BR_Transform.Rotate(Wheel_BR.rpm / 60 * 360 * Time.deltaTime, 0, 0);

        // The front meshes are steered by writing their local y angle as the collider steer angle
        // minus the mesh's own z angle; x keeps the rolling rotation that Rotate built up above.
        var angles = Wheel_FL_Transform.localEulerAngles;
        angles.y = Wheel_FL.steerAngle - Wheel_FL_Transform.localEulerAngles.z;
        Wheel_FL_Transform.localEulerAngles = angles;

        var angles1 = Wheel_FR_Transform.localEulerAngles;
        angles1.y = Wheel_FR.steerAngle - Wheel_FR_Transform.localEulerAngles.z;
        Wheel_FR_Transform.localEulerAngles = angles1;
        // Each touch is checked on its own; the button hit is the first result of an EventSystem
        // raycast against UI at the touch position.
        for (int l = 0; l < Input.touchCount; ++l)
        {
            PointerEventData p = new PointerEventData(EventSystem.current);
            //create a pointer and perform a manual raycast with the EventSystem. 
            p.position = Input.GetTouch(l).position;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(p, results);

            if (results.Count > 0)
            {
                // Only the Began and Ended phases act, so torque and steer angle set when a touch
                // begins stay on the colliders while it is held.
                if (Input.GetTouch(l).phase == TouchPhase.Began)
                {
                    if (results[0].gameObject.tag.Equals("btn_acc"))
                    {
                        getTouch = true;
                        // Clears any coasting brake left on the rear wheels by an earlier release
                        // before driving.
                        if (!state)
                        {
                            Wheel_BL.brakeTorque = 0;
                            Wheel_BR.brakeTorque = 0;
                        }

                        // Drives only inside the speed band from -maxReverseSpeed to topSpeed with
                        // the handbrake off; with the defaults, a speed of 40 or -10 gets no new
                        // torque.
                        if (currentSpeed < topSpeed && currentSpeed > -maxReverseSpeed && !isBrake && getTouch)
                        {
                            Wheel_BL.motorTorque = maxTorque * 1;
                            Wheel_BR.motorTorque = maxTorque * 1;
                        }

                        // Pressing accelerate while reversing faster than 5 requests the fixed
                        // brake below, applied at the end of this iteration.
                        if (currentSpeed < -5)
                        {
                            fullBrake = true;
                        }
                    }
                    else if (results[0].gameObject.tag.Equals("btn_brake"))
                    {
                        getTouch = true;
                        if (!state)
                        {
                            Wheel_BL.brakeTorque = 0;
                            Wheel_BR.brakeTorque = 0;
                        }
                        if (currentSpeed < topSpeed && currentSpeed > -maxReverseSpeed && !isBrake && getTouch)
                        {
                            // Negative rear torque slows forward motion and then drives the bus
                            // backward.
                            brake_force = -1;
                            Wheel_BL.motorTorque = maxTorque * brake_force;
                            Wheel_BR.motorTorque = maxTorque * brake_force;
                        }


                        // Pressing brake while moving forward faster than 5 requests the fixed
                        // brake torque.
                        if (currentSpeed > 5)
                        {
                            fullBrake = true;
                        }
                    }

                    // A separate if rather than else-if, so the steering tags are tested against
                    // the same hit whatever the pedal branch did.
                    if (results[0].gameObject.tag.Equals("btn_left"))
                    {
                        // A negative factor steers left: at rest with the defaults, 20 × -0.8 =
                        // -16 degrees; the angle comes from the speed when the touch began and is
                        // not updated while it is held.
                        currentSteerAngel *= -0.8f;
                        Wheel_FL.steerAngle = currentSteerAngel;
                        Wheel_FR.steerAngle = currentSteerAngel;
                    }
                    else if (results[0].gameObject.tag.Equals("btn_right"))
                    {
                        currentSteerAngel *= 0.8f;
                        Wheel_FL.steerAngle = currentSteerAngel;
                        Wheel_FR.steerAngle = currentSteerAngel;
                    }
                }
                else if (Input.GetTouch(l).phase == TouchPhase.Ended)
                {
                    // Releasing a pedal sets state, and the block below then applies coasting
                    // brake torque.
                    if (results[0].gameObject.tag.Equals("btn_acc") || results[0].gameObject.tag.Equals("btn_brake"))
                    {
                        state = true;
                    }
                    else if (results[0].gameObject.tag.Equals("btn_left") || results[0].gameObject.tag.Equals("btn_right"))
                    {
                        // Releasing a steering button recentres both front wheels.
                        Wheel_FL.steerAngle = 0;
                        Wheel_FR.steerAngle = 0;
                    }
                }
            }
            if (state)
            {
                Wheel_BL.brakeTorque = decelerationSpeed;
                Wheel_BR.brakeTorque = decelerationSpeed;
                getTouch = false;
                state = false;
            }

            if (fullBrake)
            {
                // This brake torque stays on the rear colliders until a later pedal touch begins
                // and the !state branch clears it.
                Wheel_BL.brakeTorque = 180;
                Wheel_BR.brakeTorque = 180;
                Wheel_FL.motorTorque = 0;
                Wheel_FR.motorTorque = 0;
                fullBrake = false;
            }
        }
        // For spinning of wheels
        WheelPosition();
        EngineSound();
    }

    /// <summary>
    /// Axis-driven counterpart of the touch handling. Vertical in -1..1 scales maxTorque, so -0.5
    /// gives -10 with the default 20, and outside the speed band the rear motor torque is zeroed.
    /// </summary>
    public void Controle()
    {
        //  For getting current speed of car
        currentSpeed = 2 * PI * Wheel_BL.radius * Wheel_BL.rpm * 60 / 1000;
        currentSpeed = Mathf.Round(currentSpeed);

        if (currentSpeed < topSpeed && currentSpeed > -maxReverseSpeed && !isBrake)      // For checking max speed condition
        {
            Wheel_BL.motorTorque = maxTorque * Input.GetAxis("Vertical");       // For Acceleration
            Wheel_BR.motorTorque = maxTorque * Input.GetAxis("Vertical");       // For Acceleration
        }
        else
        {
            Wheel_BL.motorTorque = 0;
            Wheel_BR.motorTorque = 0;
        }

        // GetButton is true while any key bound to Vertical is held, so releasing it switches to
        // coasting brake torque.
        if (!Input.GetButton("Vertical"))                                          // When there is no input, Deceleration will take place
        {
            Wheel_BL.brakeTorque = decelerationSpeed;
            Wheel_BR.brakeTorque = decelerationSpeed;
        }
        else
        {
            Wheel_BL.brakeTorque = 0;
            Wheel_BR.brakeTorque = 0;
        }

        float speedFactor = bus.GetComponent<Rigidbody>().velocity.magnitude / lowSteerAtSpeed;    //  For speed factor we check our car velocity with its lowSteerAtSpeed
        currentSteerAngel = Mathf.Lerp(lowSteerAngel, highSteerAngel, speedFactor);                 //  For current steering we are linear interpolate between lowSteerAngel nd highSteerAngel
        // Horizontal scales the speed-based angle: at rest, full right gives 20 degrees and half
        // left gives -10.
        currentSteerAngel *= Input.GetAxis("Horizontal");
        Wheel_FL.steerAngle = currentSteerAngel;
        Wheel_FR.steerAngle = currentSteerAngel;
    }

    /// <summary>
    /// Drives from a button tag instead of a touch, gated by getTouch; any tag other than the two
    /// pedal tags zeroes rear motor torque, so a steering tag also cuts drive.
    /// </summary>
    public void ControleCar(string tag)
    {
        //  For getting current speed of car
        currentSpeed = 2 * PI * Wheel_BL.radius * Wheel_BL.rpm * 60 / 1000;
        currentSpeed = Mathf.Round(currentSpeed);

        if (currentSpeed < topSpeed && currentSpeed > -maxReverseSpeed && !isBrake && tag.Equals("btn_acc") && getTouch)      // For acceleration
        {
            accelerat_force = 1;
            Wheel_BL.motorTorque = maxTorque * accelerat_force;
            Wheel_BR.motorTorque = maxTorque * accelerat_force;
        }
        else if (currentSpeed < topSpeed && currentSpeed > -maxReverseSpeed && !isBrake && tag.Equals("btn_brake") && getTouch)     // For reverse
        {
            brake_force = -1;
            Wheel_BL.motorTorque = maxTorque * brake_force;
            Wheel_BR.motorTorque = maxTorque * brake_force;
            // Only the reverse branch changes the rear light in this method.
            back_light_object.GetComponent<Renderer>().material = brake_light_material;
        }
        else
        {
            Wheel_BL.motorTorque = 0;
            Wheel_BR.motorTorque = 0;
        }

        speedFactor = bus.GetComponent<Rigidbody>().velocity.magnitude / lowSteerAtSpeed;    //  For speed factor we check our car velocity with its lowSteerAtSpeed
        currentSteerAngel = Mathf.Lerp(lowSteerAngel, highSteerAngel, speedFactor);          //  For current steering we are linear interpolate between lowSteerAngel nd highSteerAngel

        // Steering is left as it was when the tag is a pedal tag or getTouch is false.
        if (tag.Equals("btn_left") && getTouch)
        {
            currentSteerAngel *= -0.8f;
            Debug.Log(currentSteerAngel);
            Wheel_FL.steerAngle = currentSteerAngel;
            Wheel_FR.steerAngle = currentSteerAngel;
        }
        else if (tag.Equals("btn_right") && getTouch)
        {
            currentSteerAngel *= 0.8f;
            Debug.Log(currentSteerAngel);
            Wheel_FL.steerAngle = currentSteerAngel;
            Wheel_FR.steerAngle = currentSteerAngel;
        }
    }

    /// <summary>
    /// Picks the rear light from the sign of speed and the Vertical axis: input against the travel
    /// direction shows brake, input backing in reverse shows reverse, and anything else shows idle;
    /// while the handbrake is held nothing changes, so HandBrake's choice stays.
    /// </summary>
    public void BackLight()
    {
        Debug.Log("Current Speed " + currentSpeed + " V AXIS " + Input.GetAxis("Vertical"));

        if (currentSpeed > 0 && Input.GetAxis("Vertical") < 0 && !isBrake)
        {
            back_light_object.GetComponent<Renderer>().material = brake_light_material;
        }
        else if (currentSpeed < 0 && Input.GetAxis("Vertical") > 0 && !isBrake)
        {
            back_light_object.GetComponent<Renderer>().material = brake_light_material;
        }
        else if (currentSpeed < 0 && Input.GetAxis("Vertical") < 0 && !isBrake)
        {
            back_light_object.GetComponent<Renderer>().material = reverse_light_material;
        }
        else if (!isBrake)
        {
            back_light_object.GetComponent<Renderer>().material = idle_light_material;
        }
    }

    /// <summary>
    /// Places each visible wheel along its collider's down direction: a ground hit within radius
    /// plus suspension distance puts the mesh centre one radius above the hit, otherwise it sits at
    /// full suspension extension.
    /// </summary>
    public void WheelPosition()                                        // To position of wheel
    {
        RaycastHit hit;
        Vector3 wheelPos;
        if (Physics.Raycast(Wheel_FL.transform.position, -Wheel_FL.transform.up, out hit, Wheel_FL.radius + Wheel_FL.suspensionDistance))        // Raycast for going out of wheel distance
        {
            // Example: collider at height 1, radius 0.5, suspension 0.3 gives a ray of 0.8; a hit
            // at height 0.4 puts the centre at 0.9, and no hit within reach puts it at 0.7.
            wheelPos = hit.point + Wheel_FL.transform.up * Wheel_FL.radius;
        }
        else
        {
            wheelPos = Wheel_FL.transform.position - Wheel_FL.transform.up * Wheel_FL.suspensionDistance;
        }
        Wheel_FL_Transform.position = wheelPos;                         // To position wheel at axle position
                                                                        //      That raycast moves with the wheel, so we are generating it for every wheel in all direction
        if (Physics.Raycast(Wheel_FR.transform.position, -Wheel_FR.transform.up, out hit, Wheel_FR.radius + Wheel_FR.suspensionDistance))
        {
            wheelPos = hit.point + Wheel_FR.transform.up * Wheel_FR.radius;
        }
        else
        {
            wheelPos = Wheel_FR.transform.position - Wheel_FR.transform.up * Wheel_FR.suspensionDistance;
        }
        Wheel_FR_Transform.position = wheelPos;

        if (Physics.Raycast(Wheel_BL.transform.position, -Wheel_BL.transform.up, out hit, Wheel_BL.radius + Wheel_BL.suspensionDistance))
        {
            wheelPos = hit.point + Wheel_BL.transform.up * Wheel_BL.radius;
        }
        else
        {
            wheelPos = Wheel_BL.transform.position - Wheel_BL.transform.up * Wheel_BL.suspensionDistance;
        }
        Wheel_BL_Transform.position = wheelPos;

        if (Physics.Raycast(Wheel_BR.transform.position, -Wheel_BR.transform.up, out hit, Wheel_BR.radius + Wheel_BR.suspensionDistance))
        {
            wheelPos = hit.point + Wheel_BR.transform.up * Wheel_BR.radius;
        }
        else
        {
            wheelPos = Wheel_BR.transform.position - Wheel_BR.transform.up * Wheel_BR.suspensionDistance;
        }
        Wheel_BR_Transform.position = wheelPos;
    }

    /// <summary>
    /// Reads the Jump button on each call. While held, it locks the front wheels with
    /// maxBrakeTorque, cuts rear drive and loosens rear friction; once released, it clears the
    /// front brakes and restores the stiffness captured by SetValues.
    /// </summary>
    public void HandBrake()
    {
        if (Input.GetButton("Jump"))
        {
            isBrake = true;
        }
        else
        {
            isBrake = false;
        }

        if (isBrake)
        {
            Wheel_FL.brakeTorque = maxBrakeTorque;      // Brake on front because in realistic when we apply handbrake, 
            Wheel_FR.brakeTorque = maxBrakeTorque;      // both rear and front wheel got locked, But here we can apply maxBrakeTorque only in front wheels
            Wheel_BL.motorTorque = 0f;
            Wheel_BR.motorTorque = 0f;

            // Above a velocity magnitude of 1 the rear wheels get the 0.04/0.08 slip stiffness; at
            // or below it they get stiffness 1.
            if (bus.GetComponent<Rigidbody>().velocity.magnitude > 1)   // For better slipping on brake
            {
                SetSlip(slipForwardFriction, slipSidewayFriction);
            }
            else
            {
                SetSlip(1f, 1f);
            }

            // Only a rounded speed of 0 passes this test, and then the idle light shows instead of
            // the brake light.
            if (currentSpeed < 1 && currentSpeed > -1)                    // For not making car back light red on idle
            {
                back_light_object.GetComponent<Renderer>().material = idle_light_material;
            }
            else
            {
                back_light_object.GetComponent<Renderer>().material = brake_light_material;
            }
        }
        else
        {
            Wheel_FL.brakeTorque = 0;
            Wheel_FR.brakeTorque = 0;

            SetSlip(myForwardFriction, mySidewayFriction);
        }
    }

    /// <summary>
    /// Copies the rear-right collider's forward and sideways stiffness as the normal values for
    /// both rear wheels and fixes the handbrake slip stiffness; it runs once from Start.
    /// </summary>
    public void SetValues()                                                        // RWD Settings
    {
        myForwardFriction = Wheel_BR.forwardFriction.stiffness;
        mySidewayFriction = Wheel_BR.sidewaysFriction.stiffness;
        slipForwardFriction = 0.04f;
        slipSidewayFriction = 0.08f;
    }

    /// <summary>
    /// WheelFrictionCurve is a struct, so each curve is copied, its stiffness changed and the copy
    /// assigned back to the collider; only the rear wheels change, and their other curve fields are
    /// kept.
    /// </summary>
    public void SetSlip(float currentForwordFriction, float currentSidewayFriction)      // This code is for when we apply Hand Brake, Change the value of forward  
    {                                                                                   // and side wise friction of car wheels that effect the slip and car rotate
        WheelFrictionCurve forwordFriction = Wheel_BL.forwardFriction;
        forwordFriction.stiffness = currentForwordFriction;
        Wheel_BL.forwardFriction = forwordFriction;
        forwordFriction = Wheel_BR.forwardFriction;
        forwordFriction.stiffness = currentForwordFriction;
        Wheel_BR.forwardFriction = forwordFriction;

        WheelFrictionCurve sidewaysFriction = Wheel_BL.sidewaysFriction;
        sidewaysFriction.stiffness = currentSidewayFriction;
        Wheel_BL.sidewaysFriction = sidewaysFriction;
        sidewaysFriction = Wheel_BR.sidewaysFriction;
        sidewaysFriction.stiffness = currentSidewayFriction;
        Wheel_BR.sidewaysFriction = sidewaysFriction;
    }


    /// <summary>
    /// Turns speed into audio pitch by walking the gearRatio bands; every entry at or below
    /// currentSpeed overwrites the pitch, so the last one reached wins, and a speed below the first
    /// entry leaves the pitch unchanged.
    /// </summary>
    public void EngineSound()
    {
        for (int i = 0; i < gearRatio.Length; i++)                      // in this I used just simple for loop for better understand
        {
            // Example with gearRatio {20,40,60} and speed 45: i=0 sets (45−0)/20+1 = 3.25, i=1
            // sets (45−20)/(40−20)+1 = 2.25, and i=2 stops because 60 > 45, leaving 2.25.
            if (gearRatio[i] > currentSpeed)                            // you can also use Switch statement, if you like 
            {
                break;
            }
            float minSpeed = 0f; 
            float maxSpeed = 0f;  
            if (i == 0)                                                 // When car is at 0 Kmph, but music comes on
            {
                minSpeed = 0;
                maxSpeed = gearRatio[i];                                    // Current value of gearRatio that is set in inspector
            }
            else
            {
                minSpeed = gearRatio[i - 1];                                // If not at 0, the previous gear value is the lower bound
            }
            maxSpeed = gearRatio[i];
            float pitch = ((currentSpeed - minSpeed) / (maxSpeed - minSpeed)) + 1;        // Calculate pitch
            bus.GetComponent<AudioSource>().pitch = pitch;                                  // Setting Pitch Value
        }
    }
}
