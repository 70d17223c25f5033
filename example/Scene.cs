/*
 * Builds one bus scene and turns text commands into touches, axis and button values, wheel rpm,
 * velocity, trigger messages, direct busController calls and frames. The constructor resets Host's
 * static world first, so each new Scene replaces the last one. Run changes that state and plays
 * frames through Host.Frame for touch and wait; Status only reads the state back. busController
 * and Destination share the bus object, so trigger messages reach both.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the scene as the game's scene holds it, then plays the player's
/// touches and keys, the physics' values and the frames, one command at a time.
/// </summary>
public class Scene
{
    public GameObject bus;
    public busController controller;
    public Destination destination;
    public WheelCollider[] wheels;
    public GameObject levelMenu;

    // Where a touch lands: on each button, or off them all.
    Dictionary<string, Vector2> spots = new Dictionary<string, Vector2>
    {
        { "btn_acc", new Vector2(700, 100) },
        { "btn_brake", new Vector2(550, 100) },
        { "btn_left", new Vector2(100, 100) },
        { "btn_right", new Vector2(250, 100) },
        { "none", new Vector2(400, 400) }
    };

    public Scene()
    {
        // Must come first: it clears the object list, coroutines, time and input, so objects made
        // before it would drop out of Find and out of frames.
        Host.Reset();
        // A new instance restarts the interstitialsAsked count at 0 for each scene.
        ConsoliAds.Instance = new ConsoliAds();

        bus = new GameObject("Bus");
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<AudioSource>();
        // AddComponent calls Awake at once, before the fields below are set; Start waits for the
        // first frame.
        controller = bus.AddComponent<busController>();
        destination = bus.AddComponent<Destination>();

        controller.bus = bus;
        // Left wheels at x = -1, right at 1, front at z = 2, back at -2; Status reads wheels[0] as
        // front-left and wheels[2] as back-left.
        wheels = new[] { Wheel("FL", -1, 2), Wheel("FR", 1, 2), Wheel("BL", -1, -2), Wheel("BR", 1, -2) };
        controller.Wheel_FL = wheels[0];
        controller.Wheel_FR = wheels[1];
        controller.Wheel_BL = wheels[2];
        controller.Wheel_BR = wheels[3];
        controller.Wheel_FL_Transform = new GameObject("Mesh_FL").transform;
        controller.Wheel_FR_Transform = new GameObject("Mesh_FR").transform;
        controller.Wheel_BL_Transform = new GameObject("Mesh_BL").transform;
        controller.Wheel_BR_Transform = new GameObject("Mesh_BR").transform;
        controller.idle_light_material = new Material { name = "idle" };
        controller.brake_light_material = new Material { name = "brake" };
        controller.reverse_light_material = new Material { name = "reverse" };
        controller.back_light_object = new GameObject("BackLight");
        controller.back_light_object.AddComponent<Renderer>().material = controller.idle_light_material;
        controller.gearRatio = new[] { 10, 20, 40 };

        new GameObject("EventSystem").AddComponent<EventSystem>();
        // Each button gets an Image at its spot, and RaycastAll finds Images within 50 units: a
        // touch at btn_acc (700, 100) hits that button, while none (400, 400) is 300 away from
        // every Image on at least one axis.
        foreach (string tag in spots.Keys.Where(k => k != "none"))
        {
            GameObject button = new GameObject(tag);
            button.tag = tag;
            button.transform.position = new Vector3(spots[tag].x, spots[tag].y, 0);
            button.AddComponent<Image>();
        }

        // Both markers get a Collider, which enter and exit find by name and pass on.
        destination.point = Marker("Point");
        Marker("Point2").tag = "destination";
        destination.mainCanvas = new GameObject("MainCanvas");
        destination.stop = new GameObject("Timer").AddComponent<Image>();
        destination.stop.transform.position = new Vector3(400, 700, 0);
        destination.characterAnim = new GameObject("Passenger").AddComponent<Animator>();
        destination.Chartarget = new GameObject("Target").transform;
        destination.Chartarget.position = new Vector3(3, 0, 0);
        GameObject cam = new GameObject("Camera");
        destination.camCon = cam.AddComponent<MenuCamControl>();
        destination.camCon.enabled = false;
        cam.AddComponent<AudioListener>();
        destination.manager = new GameObject("MenuManager").AddComponent<MenuManager>();
        levelMenu = new GameObject("LevelMenu");
        destination.show_level = levelMenu.AddComponent<Menu>();
        // Inactive objects are skipped by Find and by frames.
        levelMenu.SetActive(false);
        destination.logicControl = new GameObject("Logic").AddComponent<LogicController>();
    }

    static WheelCollider Wheel(string place, float x, float z)
    {
        WheelCollider wheel = new GameObject("Wheel_" + place).AddComponent<WheelCollider>();
        wheel.transform.position = new Vector3(x, 0.7f, z);
        wheel.radius = 0.5f;
        wheel.suspensionDistance = 0.3f;
        return wheel;
    }

    /// <summary>
    /// Public so a test can add a fresh Point once the first is hidden; its own Material keeps its
    /// colour apart from other markers.
    /// </summary>
    public static GameObject Marker(string name)
    {
        GameObject marker = new GameObject(name);
        marker.AddComponent<Collider>();
        marker.AddComponent<Renderer>().material = new Material { name = "marker" };
        return marker;
    }

    /// <summary>
    /// Invariant culture reads "0.5" the same on any machine; bad text throws FormatException.
    /// </summary>
    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // Plays one command; throws where the line can't be read.
    public void Run(string line)
    {
        // A blank line leaves no words, so word[0] throws.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (word[0])
        {
            case "touch":
                // Phase and button come in pairs after "touch": "touch began btn_acc ended none"
                // has 5 words and gives 5 / 2 = 2 touches.
                if (word.Length % 2 == 0)
                {
                    throw new FormatException("a touch takes a phase and a button");
                }
                Touch[] touches = new Touch[word.Length / 2];
                for (int i = 0; i < touches.Length; i++)
                {
                    touches[i].phase = word[2 * i + 1] == "began" ? TouchPhase.Began : word[2 * i + 1] == "ended" ? TouchPhase.Ended : throw new FormatException("no phase " + word[2 * i + 1]);
                    touches[i].position = spots[word[2 * i + 2]];
                }
                // Host.Frame clears the touches after this one 1/60 s frame, so each touch is seen
                // once.
                Host.Frame(1 / 60f, touches);
                break;
            case "key":
                // A nonzero value also holds the button of the same name: "key Jump 1" makes
                // GetButton("Jump") true, and "key Jump 0" releases it.
                float value = Number(word[2]);
                Input.axes[word[1]] = value;
                if (value != 0)
                {
                    Input.buttons.Add(word[1]);
                }
                else
                {
                    Input.buttons.Remove(word[1]);
                }
                break;
            case "rpm":
                foreach (WheelCollider wheel in wheels)
                {
                    wheel.rpm = Number(word[1]);
                }
                break;
            case "velocity":
                bus.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, Number(word[1]));
                break;
            case "enter":
            case "exit":
                // Find skips inactive objects, so naming a hidden or unknown one makes
                // GetComponent throw.
                bus.SendMessage(word[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", GameObject.Find(word[1]).GetComponent<Collider>());
                break;
            case "send":
                // Finds public methods only; the remaining words go in as strings, one per
                // parameter, and Program unwraps a failed call with GetBaseException.
                typeof(busController).GetMethod(word[1]).Invoke(controller, word.Skip(2).ToArray<object>());
                break;
            case "wait":
                // Seconds times 60, rounded: "wait 1" is 60 frames and "wait 0.02" is 1. Each
                // frame adds 1/60 × timeScale to game time, so at timeScale 0 time stands still.
                for (int frame = 0; frame < Math.Round(Number(word[1]) * 60); frame++)
                {
                    Host.Frame(1 / 60f);
                }
                break;
            default:
                throw new FormatException("no command " + word[0]);
        }
    }

    /// <summary>
    /// Brake is shown as back/front; green holds only for an exact match with Color.green.
    /// </summary>
    public string Status()
    {
        Transform passenger = destination.characterAnim.transform;
        return string.Format(CultureInfo.InvariantCulture,
            "speed {0} torque {1} brake {2}/{3} steer {4:0.###} stiffness {5:0.###}/{6:0.###} light {7} pitch {8:0.###} meshY {9:0.###} green {10} fill {11:0.###} " +
            "canvas/timer/point {12}/{13}/{14} cam {15} listener {16} walk {17} x {18:0.###} menu {19} ads {20} timeScale {21}",
            controller.currentSpeed, wheels[2].motorTorque, wheels[2].brakeTorque, wheels[0].brakeTorque, wheels[0].steerAngle,
            wheels[2].forwardFriction.stiffness, wheels[2].sidewaysFriction.stiffness, controller.back_light_object.GetComponent<Renderer>().material.name,
            bus.GetComponent<AudioSource>().pitch, controller.Wheel_FL_Transform.position.y, destination.point.GetComponent<Renderer>().material.color == Color.green,
            destination.stop.fillAmount, destination.mainCanvas.activeSelf, destination.stop.gameObject.activeSelf, destination.point.activeSelf,
            destination.camCon.enabled, destination.camCon.GetComponent<AudioListener>().enabled, destination.characterAnim.GetBool("walk"), passenger.position.x,
            levelMenu.activeSelf, ConsoliAds.Instance.interstitialsAsked, Time.timeScale);
    }
}
