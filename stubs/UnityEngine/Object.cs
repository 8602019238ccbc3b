// Stand-in for the Unity engine (not rebuilt here): objects, components and the frame loop that a host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Splines;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object obj)
        {
            // This is only a null check here, whereas Unity's also gives false for destroyed
            // objects.
            return obj != null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            for(int i = 1; i < source.components.Count; i ++)
                copy.Add(source.components[i].GetType(), false);
            for(int i = 0; i < source.components.Count; i ++){
                // Only public instance fields are copied here, whereas Unity also copies private
                // fields marked SerializeField.
                foreach(FieldInfo field in source.components[i].GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(copy.components[i], CopyOf(field.GetValue(source.components[i]), source, copy));
            }
            foreach(Behaviour behaviour in copy.components.OfType<Behaviour>())
                behaviour.Call("Awake");
            return copy as T ?? copy.components[source.components.IndexOf(original as Component)] as T;
        }

        static object CopyOf(object value, GameObject source, GameObject copy)
        {
            if(value == source)
                return copy;
            if(value is Component component && component.gameObject == source)
                return copy.components[source.components.IndexOf(component)];
            if(value is Spline spline)
                return new Spline(spline);
            return value;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        private bool inScene;

        /// <summary>
        /// Here the second argument keeps the object out of the scene, so Find misses it and its
        /// behaviours never run, whereas Unity's constructor takes component types instead.
        /// </summary>
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            this.inScene = inScene;
            if(inScene)
                scene.Add(this);
            Add(typeof(Transform), false);
        }

        public Transform transform { get { return GetComponent<Transform>(); } }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T), true);
        }

        internal Component Add(Type type, bool awake)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if(inScene && component is Behaviour behaviour){
                Behaviour.all.Add(behaviour);
                if(awake)
                    behaviour.Call("Awake");
            }
            return component;
        }

        public static GameObject Find(string name)
        {
            return scene.Find(obj => obj.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal static List<Behaviour> all = new List<Behaviour>();
        internal bool started;

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 up
        {
            // Only a turn about z, taken from x and y, is kept here, whereas Unity rotates in 3D
            // and uses z too.
            set{
                float half = MathF.Atan2(-value.x, value.y) / 2;
                rotation = new Quaternion(0, 0, MathF.Sin(half), MathF.Cos(half));
            }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Quaternion.Inverse(rotation) * (point - position);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return rotation * point + position;
        }
    }

    // The host's part: Unity's player loop and scene, driven by the example and the tests.
    public static class Host
    {
        public static void RunFrame()
        {
            Behaviour[] frame = Behaviour.all.ToArray();
            foreach(Behaviour behaviour in frame){
                if(!behaviour.started){
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach(Behaviour behaviour in frame)
                behaviour.Call("Update");
            Input.NextFrame();
        }

        public static void Clear()
        {
            GameObject.scene.Clear();
            Behaviour.all.Clear();
            Input.held.Clear();
            Input.NextFrame();
        }
    }
}
