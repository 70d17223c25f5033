// Stand-in for the Unity engine, which is not rebuilt here: the frame loop, time, input and log.
// Host is the stand-in's own: the example calls it to start a world and to play frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        static List<(IEnumerator routine, double due)> coroutines = new List<(IEnumerator, double)>();

        // Starts an empty world: no objects, time at 0 and timeScale 1, no input.
        public static void Reset()
        {
            GameObject.all.Clear();
            coroutines.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.multiTouchEnabled = false;
            Input.axes.Clear();
            Input.buttons.Clear();
            EventSystem.current = null;
        }

        // Plays one frame of that many seconds with those touches: Start before a behaviour's first
        // Update, Update on each enabled behaviour of an active object, then the coroutines due.
        public static void Frame(float seconds, params Touch[] touches)
        {
            Input.touches = touches;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.behaviours).ToList())
            {
                if (behaviour.enabled)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Call("Start", null);
                    }
                    behaviour.Call("Update", null);
                }
            }
            var due = coroutines.Where(c => c.due <= Time.time).ToList();
            coroutines.RemoveAll(c => c.due <= Time.time);
            foreach (var coroutine in due)
            {
                Resume(coroutine.routine);
            }
            Input.touches = new Touch[0];
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }
    }

    public static class Time
    {
        internal static double time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    // Counts scaled time, so with timeScale 0 it never ends.
    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // The host sets the touches, axis values and held buttons for a frame.
    public static class Input
    {
        public static bool multiTouchEnabled;
        public static Touch[] touches = new Touch[0];
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> buttons = new HashSet<string>();

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetButton(string buttonName)
        {
            return buttons.Contains(buttonName);
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }
}
