/*
 * Checks each game behaviour by playing Scene commands and reading the values they leave behind.
 * Play builds a fresh Scene, which resets Host's static world, and runs the lines in order; tests
 * that must act between lines call Run or set fields directly. A frame lasts 1/60 s, so "wait 1"
 * is 60 frames; a touch plays exactly one frame, and "send" calls a busController method without
 * any frame.
 */
using UnityEngine;
using Xunit;

// The stand-in's state is static, so the tests run one at a time, each on a scene of its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game's jobs through the example's scene, as the example does.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Each call starts a new world, so a test can call Play again to begin afresh.
    /// </summary>
    static Scene Play(params string[] lines)
    {
        Scene scene = new Scene();
        foreach (string line in lines)
        {
            scene.Run(line);
        }
        return scene;
    }

    /// <summary>
    /// The back light's material name: "idle", "brake" or "reverse", as the scene names them.
    /// </summary>
    static string Light(Scene s)
    {
        return s.controller.back_light_object.GetComponent<Renderer>().material.name;
    }

    /// <summary>
    /// One second on the stop, 60 frames, is expected to fill the timer to 0.12, to three decimals.
    /// </summary>
    [Fact]
    public void BusStop()
    {
        Scene s = Play("enter Point", "wait 1");
        Assert.Equal(Color.green, s.destination.point.GetComponent<Renderer>().material.color);
        Assert.Equal(0.12f, s.destination.stop.fillAmount, 3);
    }

    [Fact]
    public void StopRules()
    {
        // Leaving the marker keeps the fill reached.
        Scene s = Play("enter Point", "wait 1", "exit Point", "wait 1");
        Assert.Equal(0.12f, s.destination.stop.fillAmount, 3);

        // A trigger of any other name does nothing.
        s = Play();
        // enter finds triggers by name and hands on their Collider, so the wall needs both.
        new GameObject("Wall").AddComponent<Collider>();
        s.Run("enter Wall");
        s.Run("wait 1");
        Assert.Equal(0, s.destination.stop.fillAmount);
    }

    /// <summary>
    /// At 0.12 a second the fill would reach 1 after about 8.33 s, and Image clamps fill to 1, so
    /// after 8.4 s exactly 1 is expected.
    /// </summary>
    [Fact]
    public void PassengerGetsOff()
    {
        Scene s = Play("enter Point", "wait 8.4");
        Assert.Equal(1, s.destination.stop.fillAmount);
        s.Run("wait 2.05");
        Assert.False(s.destination.mainCanvas.activeSelf);
        Assert.False(s.destination.stop.gameObject.activeSelf);
        Assert.False(s.destination.point.activeSelf);
        Assert.True(s.destination.camCon.enabled);
        Assert.False(s.destination.characterAnim.GetBool("walk"));

        s.Run("wait 2");
        Assert.True(s.destination.characterAnim.GetBool("walk"));
        Assert.Equal(0, s.destination.stop.fillAmount);
        float x = s.destination.characterAnim.transform.position.x;
        // Three frames (0.05 × 60) are expected to move the passenger 0.3 in x, 0.1 a frame.
        s.Run("wait 0.05");
        Assert.Equal(x + 0.3f, s.destination.characterAnim.transform.position.x, 3);

        // The full timer starts one wait only: the next stop's fill is not reset by a late one.
        Scene.Marker("Point");
        // The first Point is hidden by now, and Find skips inactive objects, so enter reaches the
        // new Point made just above.
        s.Run("enter Point");
        s.Run("wait 1");
        Assert.Equal(0.12f, s.destination.stop.fillAmount, 3);
    }

    /// <summary>
    /// Reaching Point2 is expected to show the level menu after 2.05 s (123 frames) but to ask for
    /// no ad until a second later.
    /// </summary>
    [Fact]
    public void LevelCleared()
    {
        Scene s = Play("enter Point2", "wait 2.05");
        Assert.Equal(0, s.destination.stop.fillAmount);
        Assert.False(s.destination.camCon.GetComponent<AudioListener>().enabled);
        Assert.True(s.levelMenu.activeSelf);
        // Scene's constructor gives ConsoliAds a fresh instance, so the count starts at 0 in every
        // test.
        Assert.Equal(0, ConsoliAds.Instance.interstitialsAsked);

        s.Run("wait 1");
        Assert.Equal(1, ConsoliAds.Instance.interstitialsAsked);
        Assert.Equal(0, Time.timeScale);

        // The game is paused, so no later wait ends.
        s.destination._wait();
        // 300 frames still run, but at timeScale 0 each adds nothing to Time.time, so no coroutine
        // waiting on WaitForSeconds comes due.
        s.Run("wait 5");
        Assert.True(s.destination.mainCanvas.activeSelf);
    }

    [Fact]
    public void SetUpAndSpeed()
    {
        // Play() runs no frame and Host.Reset turns multi-touch off, so only an Awake run by
        // AddComponent can have turned it on.
        Scene s = Play();
        Assert.True(Input.multiTouchEnabled);
        // Set before any frame; the frame played by "wait 0.02" is expected to carry it to the
        // Rigidbody.
        s.controller.car_vect_Cmass = new Vector3(0, -1, 0);
        s.Run("rpm 100");
        s.Run("wait 0.02");
        Assert.Equal(new Vector3(0, -1, 0), s.bus.GetComponent<Rigidbody>().centerOfMass);
        Assert.Equal(18, s.controller.currentSpeed);
    }

    /// <summary>
    /// Values are read right after each touch, which plays one frame.
    /// </summary>
    [Fact]
    public void TouchPedals()
    {
        Scene s = Play("touch began btn_acc");
        Assert.Equal(20, s.wheels[2].motorTorque);
        Assert.Equal(20, s.wheels[3].motorTorque);
        s.Run("touch ended btn_acc");
        Assert.Equal(40, s.wheels[2].brakeTorque);
        Assert.Equal(40, s.wheels[3].brakeTorque);
        s.Run("touch began btn_brake");
        Assert.Equal(-20, s.wheels[2].motorTorque);
        Assert.Equal(0, s.wheels[3].brakeTorque);
    }

    [Fact]
    public void PedalRules()
    {
        // Pressed against motion faster than 5: full brake.
        Scene s = Play("rpm 100", "touch began btn_brake");
        Assert.Equal(180, s.wheels[2].brakeTorque);
        s = Play("rpm -100", "touch began btn_acc");
        Assert.Equal(180, s.wheels[3].brakeTorque);

        // A touch that ends off the buttons changes nothing.
        s = Play("touch began btn_acc", "touch ended none");
        // none lies off every button, so the ended touch hits nothing and the accelerator's torque
        // is expected to stay.
        Assert.Equal(0, s.wheels[2].brakeTorque);
        Assert.Equal(20, s.wheels[2].motorTorque);

        // No torque under handbrake.
        s = Play("key Jump 1", "send HandBrake", "touch began btn_acc");
        // "key Jump 1" sets both the Jump axis and the Jump button before HandBrake is called.
        Assert.Equal(0, s.wheels[2].motorTorque);
    }

    /// <summary>
    /// 250 rpm forward and -60 rpm back are both expected to give no torque, by touch and by the
    /// Vertical axis alike.
    /// </summary>
    [Fact]
    public void NoTorqueOutsideSpeedWindow()
    {
        Scene s = Play("rpm 250", "touch began btn_acc");
        Assert.Equal(0, s.wheels[2].motorTorque);
        s = Play("rpm -60", "touch began btn_brake");
        Assert.Equal(0, s.wheels[2].motorTorque);
        s = Play("rpm 250", "key Vertical 1", "send Controle");
        Assert.Equal(0, s.wheels[3].motorTorque);
    }

    [Fact]
    public void TouchSteering()
    {
        Scene s = Play("velocity 20", "touch began btn_left");
        Assert.Equal(-12, s.wheels[0].steerAngle, 3);
        Assert.Equal(-12, s.wheels[1].steerAngle, 3);
        s.Run("touch ended btn_left");
        Assert.Equal(0, s.wheels[1].steerAngle);

        s = Play("rpm 60", "touch began btn_right", "wait 0.02");
        Assert.Equal(16, s.wheels[0].steerAngle, 3);
        // localEulerAngles wraps into 0 to 360, so 16 reads back as 16, while -12 would read as
        // 348.
        Assert.Equal(16, s.controller.Wheel_FL_Transform.localEulerAngles.y, 3);
        Assert.Equal(12, s.controller.Wheel_FR_Transform.localEulerAngles.x, 3);
    }

    /// <summary>
    /// The expected 0.5 equals the 0.5 radius above the flat ground at y = 0, and 1.7 equals the
    /// raised collider's y = 2 less its 0.3 suspension.
    /// </summary>
    [Fact]
    public void WheelsOnTheGround()
    {
        Scene s = Play("wait 0.02");
        Assert.Equal(0.5f, s.controller.Wheel_FL_Transform.position.y, 3);
        s.wheels[3].transform.position = new Vector3(1, 2, -2);
        s.Run("wait 0.02");
        Assert.Equal(1.7f, s.controller.Wheel_BR_Transform.position.y, 3);
    }

    [Fact]
    public void EngineSound()
    {
        Scene s = Play("rpm 166.667", "wait 0.02");
        Assert.Equal(3, s.bus.GetComponent<AudioSource>().pitch, 3);
        s.Run("rpm 50");
        s.Run("wait 0.02");
        Assert.Equal(3, s.bus.GetComponent<AudioSource>().pitch, 3);
    }

    /// <summary>
    /// Vertical -0.5 is expected to give -10 torque, half the -20 that a full reverse press gives.
    /// </summary>
    [Fact]
    public void KeyboardDrive()
    {
        Scene s = Play("key Vertical -0.5", "send Controle");
        Assert.Equal(-10, s.wheels[2].motorTorque);
        Assert.Equal(0, s.wheels[2].brakeTorque);
        s.Run("key Vertical 0");
        s.Run("key Horizontal -1");
        s.Run("send Controle");
        Assert.Equal(40, s.wheels[3].brakeTorque);
        Assert.Equal(-20, s.wheels[0].steerAngle, 3);
    }

    /// <summary>
    /// ControleCar gets the word after its name as its one string argument.
    /// </summary>
    [Fact]
    public void ButtonEventDrive()
    {
        Scene s = Play("touch began btn_acc", "send ControleCar btn_brake");
        Assert.Equal(-20, s.wheels[3].motorTorque);
        Assert.Equal("brake", Light(s));
        s.Run("send ControleCar btn_left");
        Assert.Equal(0, s.wheels[3].motorTorque);
        Assert.Equal(-16, s.wheels[1].steerAngle, 3);
        s.Run("touch ended btn_acc");
        s.Run("send ControleCar btn_acc");
        Assert.Equal(0, s.wheels[2].motorTorque);
    }

    /// <summary>
    /// One frame at -100 rpm, then Vertical -1, is expected to light reverse.
    /// </summary>
    [Fact]
    public void BackLight()
    {
        Scene s = Play("rpm -100", "wait 0.02", "key Vertical -1", "send BackLight");
        Assert.Equal("reverse", Light(s));
    }

    [Fact]
    public void BackLightCases()
    {
        Scene s = Play("rpm 100", "wait 0.02", "key Vertical -1", "send BackLight");
        Assert.Equal("brake", Light(s));
        s = Play("rpm -100", "wait 0.02", "key Vertical 1", "send BackLight");
        Assert.Equal("brake", Light(s));
        s.Run("key Vertical 0");
        s.Run("send BackLight");
        Assert.Equal("idle", Light(s));

        // Under handbrake the light is left alone.
        s = Play("rpm 100", "wait 0.02", "key Jump 1", "send HandBrake", "send BackLight");
        Assert.Equal("brake", Light(s));
    }

    /// <summary>
    /// Built without Play so that the back-right friction can be set before any command.
    /// </summary>
    [Fact]
    public void HandBrake()
    {
        Scene s = new Scene();
        s.wheels[3].forwardFriction = new WheelFrictionCurve { stiffness = 0.9f };
        s.Run("rpm 100");
        s.Run("velocity 5");
        s.Run("touch began btn_acc");
        s.Run("key Jump 1");
        s.Run("send HandBrake");
        Assert.Equal(1000, s.wheels[0].brakeTorque);
        Assert.Equal(1000, s.wheels[1].brakeTorque);
        Assert.Equal(0, s.wheels[2].motorTorque);
        Assert.Equal(0.04f, s.wheels[2].forwardFriction.stiffness);
        Assert.Equal(0.08f, s.wheels[3].sidewaysFriction.stiffness);
        Assert.Equal("brake", Light(s));

        s.Run("key Jump 0");
        s.Run("send HandBrake");
        Assert.Equal(0, s.wheels[0].brakeTorque);
        // wheels[2] is expected to come back at the 0.9 given only to wheels[3] at the start,
        // while its sideways stiffness returns to 1.
        Assert.Equal(0.9f, s.wheels[2].forwardFriction.stiffness);
        Assert.Equal(1, s.wheels[2].sidewaysFriction.stiffness);
    }

    /// <summary>
    /// With Jump still held, a second HandBrake after one frame at rpm 0 and velocity 0.5 is
    /// expected to restore friction 1 and the idle light.
    /// </summary>
    [Fact]
    public void HandBrakeNearStandstill()
    {
        Scene s = Play("rpm 100", "velocity 5", "touch began none", "key Jump 1", "send HandBrake");
        Assert.Equal("brake", Light(s));
        s.Run("rpm 0");
        s.Run("velocity 0.5");
        s.Run("wait 0.02");
        s.Run("send HandBrake");
        Assert.Equal(1, s.wheels[2].forwardFriction.stiffness);
        Assert.Equal(1, s.wheels[3].sidewaysFriction.stiffness);
        Assert.Equal("idle", Light(s));
    }
}
