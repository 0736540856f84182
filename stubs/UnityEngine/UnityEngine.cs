// Stand-in for the Unity engine: only the members that the scripts and the example call, a
// player loop at a fixed frame time (Engine.Play) and a text view in place of the renderer.
// A GameObject made with new is a prefab: only Instantiate puts a copy into the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static implicit operator Vector3(Vector2 v)
    {
        return new Vector3(v.x, v.y);
    }

    public static implicit operator Vector2(Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator -(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }
}

// A struct compares by value, so List<Vector4>.Contains finds an equal one
public struct Vector4
{
    public float x, y, z, w;

    public Vector4(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }
}

public struct Quaternion
{
    /// <summary>
    /// Left at its default of all zeros, unlike Unity's identity of (0, 0, 0, 1); nothing in this
    /// stub reads a rotation.
    /// </summary>
    public static Quaternion identity;
}

// Each color is drawn in the text view as one character
public struct Color
{
    internal char mark;

    public static readonly Color magenta = new Color { mark = '#' };
    public static readonly Color cyan = new Color { mark = '*' };
}

public static class Mathf
{
    public static float Abs(float f)
    {
        return Math.Abs(f);
    }

    public static float Min(float a, float b)
    {
        return Math.Min(a, b);
    }

    public static float Max(float a, float b)
    {
        return Math.Max(a, b);
    }

    public static int CeilToInt(float f)
    {
        return (int)Math.Ceiling(f);
    }
}

public static class Random
{
    static System.Random random = new System.Random();

    public static void InitState(int seed)
    {
        random = new System.Random(seed);
    }

    // The upper bound is left out, as in Unity
    public static int Range(int minInclusive, int maxExclusive)
    {
        return random.Next(minInclusive, maxExclusive);
    }
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public static class Gizmos
{
    public static Color color;

    public static void DrawLine(Vector3 from, Vector3 to)
    {
        int steps = Math.Max(1, (int)Math.Max(Math.Abs(to.x - from.x), Math.Abs(to.y - from.y)));
        for (int i = 0; i <= steps; i++)
        {
            Engine.Plot(from.x + (to.x - from.x) * i / steps, from.y + (to.y - from.y) * i / steps, color.mark);
        }
    }

    public static void DrawWireCube(Vector3 center, Vector3 size)
    {
        Vector3 a = new Vector3(center.x - size.x / 2, center.y + size.y / 2);
        Vector3 b = new Vector3(center.x + size.x / 2, center.y + size.y / 2);
        Vector3 c = new Vector3(center.x + size.x / 2, center.y - size.y / 2);
        Vector3 d = new Vector3(center.x - size.x / 2, center.y - size.y / 2);
        DrawLine(a, b);
        DrawLine(b, c);
        DrawLine(c, d);
        DrawLine(d, a);
    }
}

public class Object
{
    public virtual string name { get; set; }

    // A copy of the prefab in the scene, with copies of its components and their field values
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        GameObject copy = new GameObject(original.name + "(Clone)");
        copy.tag = original.tag;
        foreach (Component component in original.components)
        {
            if (!(component is Transform))
            {
                // MemberwiseClone copies fields shallowly, so a list field is shared with the
                // prefab's component and children are not copied. Unity gives the copy its own
                // field values and copies the children too.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
        }
        copy.transform.parent = parent;
        copy.transform.position = position;
        Engine.objects.Add(copy);
        return copy;
    }

    public static void Destroy(GameObject obj)
    {
        // The object leaves the scene at once and its children stay, unlike Unity, which destroys
        // the object and its children at the end of the frame.
        Engine.objects.Remove(obj);
    }

    public static T FindObjectOfType<T>() where T : Component
    {
        foreach (GameObject gameObject in Engine.objects)
        {
            T found = gameObject.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public Transform transform { get; }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component
    {
        foreach (Component component in components)
        {
            if (component is T found)
            {
                return found;
            }
        }
        return null;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform
    {
        get { return gameObject.transform; }
    }

    public string tag
    {
        get { return gameObject.tag; }
    }

    public override string name
    {
        get { return gameObject.name; }
        set { gameObject.name = value; }
    }

    public T GetComponent<T>() where T : Component
    {
        return gameObject.GetComponent<T>();
    }
}

public class Transform : Component
{
    internal Transform parent;
    Vector3 localPosition;

    // A child keeps its offset from its parent
    public Vector3 position
    {
        // Only the parent's position is added, unlike Unity, which also applies the parent's
        // rotation and scale.
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value - parent.position; }
    }

    public void Translate(Vector3 translation)
    {
        position += translation;
    }
}

public class Collider2D : Component
{
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
}

public static class Physics2D
{
    // Every object is on layer 0 (Default); angle is always 0 here
    public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1)
    {
        List<Collider2D> found = new List<Collider2D>();
        foreach (GameObject gameObject in Engine.objects)
        {
            // Only the first BoxCollider2D of each object is tested, with no offset, rotation or
            // scale. Unity tests every 2D collider with its transform.
            BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
            Vector3 at = gameObject.transform.position;
            if (box != null && (layerMask & 1) != 0
                && Math.Abs(at.x - point.x) * 2 < box.size.x + size.x
                && Math.Abs(at.y - point.y) * 2 < box.size.y + size.y)
            {
                found.Add(box);
            }
        }
        return found.ToArray();
    }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal string name;
    internal IEnumerator routine;
    internal float wakeTime;
}

public class MonoBehaviour : Component
{
    internal bool started;

    // Runs the named method at once up to its first yield
    public Coroutine StartCoroutine(string methodName)
    {
        Coroutine coroutine = new Coroutine { owner = this, name = methodName, routine = (IEnumerator)Call(methodName) };
        Engine.coroutines.Add(coroutine);
        Engine.Resume(coroutine);
        return coroutine;
    }

    // Stops every coroutine started under that name, the running one included
    public void StopCoroutine(string methodName)
    {
        Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
    }

    internal object Call(string methodName)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return method?.Invoke(this, null);
    }
}

// The player loop, the scene and the text view
public static class Engine
{
    // Builds scene 0, as the editor saved it
    public static Action scene0;
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    const float frameTime = 1f / 60;
    static float time;
    static StringBuilder view;

    public static void Play(float seconds)
    {
        for (float end = time + seconds; time < end; time += frameTime)
        {
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.Call("Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.wakeTime <= time && coroutines.Contains(coroutine) && objects.Contains(coroutine.owner.gameObject))
                {
                    Resume(coroutine);
                }
            }
        }
    }

    internal static void Resume(Coroutine coroutine)
    {
        if (coroutine.routine.MoveNext() && coroutines.Contains(coroutine))
        {
            // The cast throws for any yielded value other than WaitForSeconds, unlike Unity, where
            // yielding null waits one frame.
            coroutine.wakeTime = time + ((WaitForSeconds)coroutine.routine.Current).seconds;
        }
        else
        {
            coroutines.Remove(coroutine);
        }
    }

    static List<MonoBehaviour> Behaviours()
    {
        List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        foreach (GameObject gameObject in objects)
        {
            foreach (Component component in gameObject.components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviours.Add(behaviour);
                }
            }
        }
        return behaviours;
    }

    // One character a unit cell, x from -16 to 16, y from 14 down to -14: the gizmos, then
    // each object with a collider over them as the first letter of its name
    public static string View()
    {
        view = new StringBuilder().Insert(0, new string(' ', 33) + "\n", 29);
        foreach (MonoBehaviour behaviour in Behaviours())
        {
            behaviour.Call("OnDrawGizmos");
        }
        foreach (GameObject gameObject in objects)
        {
            if (gameObject.GetComponent<Collider2D>() != null)
            {
                Plot(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.name[0]);
            }
        }
        return view.ToString();
    }

    internal static void Plot(float x, float y, char mark)
    {
        int column = (int)Math.Floor(x) + 16;
        int row = 14 - (int)Math.Floor(y);
        if (column >= 0 && column < 33 && row >= 0 && row < 29)
        {
            view[row * 34 + column] = mark;
        }
    }
}
