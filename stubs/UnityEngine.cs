// Stand-in for Unity's engine (UnityEngine), not a rebuild of it: only the members this project calls,
// plainly, so that its scripts run outside Unity. A scene is a flat list of GameObjects; nothing is
// drawn (Graphics.Blit notes on its destination what was drawn into it); PlayerLoop.Step runs one frame;
// Application holds the build list that the host fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (Component component in original.components.Skip(1))
            copy.Add(component.Copy());
        return copy;
    }

    public static void Destroy(GameObject obj)
    {
        GameObject.scene.Remove(obj);
        obj.SetActive(false);
    }

    // The active objects of the scene and their components.
    public static T[] FindObjectsOfType<T>() where T : Object =>
        GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new();
    internal readonly List<Component> components = new();
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform => (Transform)components[0];
    public GameObject gameObject => this;

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        Add(new Transform());
        scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    // Adds a component as the editor does: its Reset runs now, its Awake in the next frame.
    public T AddComponent<T>() where T : Component, new()
    {
        T component = Add(new T());
        (component as Behaviour)?.Send("Reset");
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    internal Component Copy()
    {
        var copy = (Component)MemberwiseClone();
        if (copy is Behaviour behaviour)
            behaviour.awoke = behaviour.started = false;
        return copy;
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool awoke, started;

    // Calls a message such as Awake or OnRenderImage by name, private or not, as Unity does.
    internal bool Send(string message, params object[] args)
    {
        MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, args);
        return method != null;
    }
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(this, routine);
}

public record WaitForSeconds(float seconds);

// One call runs one frame of the given length, as Unity's player loop does.
public static class PlayerLoop
{
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> waiting = new();

    public static void Step(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        foreach (Behaviour behaviour in Object.FindObjectsOfType<Behaviour>().Where(b => !b.awoke))
        {
            behaviour.awoke = true;
            behaviour.Send("Awake");
        }
        foreach (Behaviour behaviour in Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled && !b.started))
        {
            behaviour.started = true;
            behaviour.Send("Start");
        }
        foreach (Behaviour behaviour in Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled))
            behaviour.Send("Update");
        foreach (var coroutine in waiting.ToArray())
        {
            if (coroutine.owner.gameObject.activeSelf && coroutine.at > Time.time)
                continue;
            waiting.Remove(coroutine);
            if (coroutine.owner.gameObject.activeSelf)
                Resume(coroutine.owner, coroutine.routine);
        }
        Input.pressed = false;
        Camera.main?.Render();
    }

    // Runs a coroutine to its next yield; it resumes once its WaitForSeconds has passed.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            waiting.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
    }
}

public static class Time
{
    public static float time, deltaTime, timeScale = 1f;
}

public static class Application
{
    // The build list, filled by the host: each scene's name and what builds it.
    public static readonly List<(string name, Action build)> levels = new();
    public static int loadedLevel;
    public static bool hasQuit;

    public static void LoadLevel(string name) => LoadLevel(levels.FindIndex(level => level.name == name));

    // Removes the current scene's objects and builds the scene asked for.
    public static void LoadLevel(int index)
    {
        foreach (GameObject obj in GameObject.scene.ToArray())
            Object.Destroy(obj);
        loadedLevel = index;
        levels[index].build();
    }

    public static void Quit() => hasQuit = true;
}

public struct Quaternion { }

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public record struct Color(float r, float g, float b, float a = 1f);

public record struct Ray(Vector3 origin, Vector3 direction);

public struct RaycastHit
{
    public Collider collider;
}

// A sphere around its object's position: Unity's collider shapes are not rebuilt.
public class Collider : Component
{
    public float radius = 0.5f;
}

public static class Physics
{
    // The nearest collider of an active object on the ray.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        hitInfo = default;
        float nearest = float.MaxValue;
        foreach (Collider collider in Object.FindObjectsOfType<Collider>())
        {
            Vector3 to = collider.transform.position - ray.origin, d = ray.direction;
            float along = to.x * d.x + to.y * d.y + to.z * d.z;
            Vector3 off = to - new Vector3(d.x * along, d.y * along, d.z * along);
            if (along >= 0 && along < nearest && off.x * off.x + off.y * off.y + off.z * off.z <= collider.radius * collider.radius)
            {
                nearest = along;
                hitInfo.collider = collider;
            }
        }
        return hitInfo.collider != null;
    }
}

public class Camera : Behaviour
{
    // The last frame rendered, after every image effect.
    public RenderTexture targetTexture;

    public static Camera main => FindObjectOfType<Camera>();

    // The stand-in lens looks along +z and maps a screen point onto world x and y.
    public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0, 0, 1));

    internal void Render()
    {
        var frame = new RenderTexture();
        foreach (Behaviour effect in gameObject.components.OfType<Behaviour>().Where(b => b.enabled).ToArray())
        {
            var destination = new RenderTexture();
            if (effect.Send("OnRenderImage", frame, destination))
                frame = destination;
        }
        targetTexture = frame;
    }
}

public class MeshRenderer : Component
{
    public Material material;
}

public class Shader : Object { }

public class Texture : Object { }

// Holds no pixels: it notes what was drawn into it, from which source, material and pass.
public class RenderTexture : Texture
{
    public Texture source;
    public Material material;
    public int pass;
}

public static class Graphics
{
    public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null);

    public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
    {
        dest.source = source;
        dest.material = mat;
        dest.pass = pass;
    }
}

// Keeps each value it is given by name.
public class Material : Object
{
    readonly Dictionary<string, object> values = new();

    public Material(Shader shader) { }

    public void SetFloat(string name, float value) => values[name] = value;
    public void SetColor(string name, Color value) => values[name] = value;
    public void SetTexture(string name, Texture value) => values[name] = value;
    public void SetVector(string name, Vector3 value) => values[name] = value;
    public float GetFloat(string name) => (float)values[name];
    public Color GetColor(string name) => (Color)values[name];
    public Texture GetTexture(string name) => (Texture)values[name];
    public Vector3 GetVector(string name) => (Vector3)values[name];
}

public enum ColorSpace { Gamma, Linear }

public static class QualitySettings
{
    public static ColorSpace activeColorSpace = ColorSpace.Gamma;
}

// A phone held upright.
public static class Screen
{
    public static int width = 1080, height = 1920;
}

public static class Input
{
    public static Vector3 mousePosition;
    internal static bool pressed;

    // For the host: the mouse goes down at a screen point for the next frame.
    public static void PressMouse(Vector3 position)
    {
        mousePosition = position;
        pressed = true;
    }

    public static bool GetMouseButtonDown(int button) => pressed;
}

public static class Random
{
    static readonly System.Random random = new();

    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

// Kept in PlayerPrefs.txt in the working directory, a key=value a line, so that they outlive the program.
public static class PlayerPrefs
{
    const string path = "PlayerPrefs.txt";

    static Dictionary<string, int> Read() => File.Exists(path)
        ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
        : new();

    public static int GetInt(string key) => Read().GetValueOrDefault(key);

    public static void SetInt(string key, int value)
    {
        Dictionary<string, int> prefs = Read();
        prefs[key] = value;
        File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
    }
}

// Hands each call to the active platform: the local one until Play Games is activated.
public static class Social
{
    public static Local Active = new();
    public static Local localUser => Active;

    public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
    public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public class AddComponentMenuAttribute : Attribute
{
    public AddComponentMenuAttribute(string menuName) { }
}

public class ExecuteInEditModeAttribute : Attribute { }

// The platform Social starts with: nobody is signed in to it, so it answers every call with false.
public class Local
{
    public virtual bool authenticated => false;
    public virtual void Authenticate(Action<bool> callback) => callback(false);
    public virtual void ReportScore(long score, string board, Action<bool> callback) => callback(false);
    public virtual void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
    public virtual void ShowAchievementsUI() => Debug.Log("Nobody is signed in.");
    public virtual void ShowLeaderboardUI() => Debug.Log("Nobody is signed in.");
}
