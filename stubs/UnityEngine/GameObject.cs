// Stand-in for the Unity engine, which is not rebuilt here: only the types and members that the
// scripts, their own classes and the example use, keeping Unity's behaviour where they rely on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        internal static List<GameObject> all = new List<GameObject>();
        List<Component> components = new List<Component>();
        public string name;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        // Like Unity's, finds active objects only.
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake", null);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal List<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>().ToList();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the routine to its first yield at once; Host.Frame resumes it when its wait is over.
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Resume(routine);
        }

        // Calls this behaviour's method of that name, private ones too, as Unity's messages do.
        internal void Call(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        Vector3 angles;

        public Vector3 localEulerAngles
        {
            get { return new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z)); }
            set { angles = value; }
        }

        static float Wrap(float angle)
        {
            return (angle % 360 + 360) % 360;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            angles += new Vector3(xAngle, yAngle, zAngle);
        }

        // The y axis turned as Unity turns by Euler angles: z first, then x, then y.
        public Vector3 up
        {
            get
            {
                double x = angles.x * Math.PI / 180, y = angles.y * Math.PI / 180, z = angles.z * Math.PI / 180;
                return new Vector3((float)(Math.Cos(z) * Math.Sin(x) * Math.Sin(y) - Math.Sin(z) * Math.Cos(y)),
                    (float)(Math.Cos(z) * Math.Cos(x)),
                    (float)(Math.Cos(z) * Math.Sin(x) * Math.Cos(y) + Math.Sin(z) * Math.Sin(y)));
            }
        }
    }
}
