// Stand-in for the Unity engine, which is not on these machines: the UnityEngine members that src/ and
// examples/SceneHost call, doing their work in plain C# (no rendering, no frames).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies the object with its components and children; the copy has no parent.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;

            foreach (Component component in original.components.Skip(1))
                copy.attach((Component)component.MemberwiseClone());

            for (int i = 0; i < original.transform.childCount; i++)
                Instantiate(original.transform.GetChild(i).gameObject).transform.SetParent(copy.transform);

            return copy;
        }

        /// <summary>
        /// Takes the object out of its parent, so that it is no longer shown.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) gameObject.transform.SetParent(null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = attach(new Transform());
        }

        internal T attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => attach(Activator.CreateInstance<T>());

        /// <summary>
        /// The first component of type T, an interface too, or null.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The child with that name, or null.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(child => child.gameObject.name == childName);

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color yellow => new Color(1, 1, 0, 1);

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 color) => new Color(color.r / 255f, color.g / 255f, color.b / 255f, color.a / 255f);
    }

    public class Sprite : Object { }

    public static class Resources
    {
        /// <summary>
        /// An asset for a file at that path, any extension, in the Resources folder beside the program; else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string fileName = Path.GetFileName(path);
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, fileName + ".*").Length == 0) return null;

            T asset = Activator.CreateInstance<T>();
            asset.name = fileName;
            return asset;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
