// A plain stand-in for the Unity engine: only what src/ and the host call, and (Engine) the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine;

public class Object {
    public string name;
    /// <summary>
    /// Copies only this object's own components, each one shallowly, and no children; Unity's
    /// Instantiate clones the whole hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Transform parent) {
        var copy = new GameObject(original.name + "(Clone)");
        copy.transform.parent = parent;
        foreach (var c in original.components) {
            var d = (Component)c.MemberwiseClone();
            d.gameObject = copy;
            copy.components.Add(d);
        }
        foreach (var b in copy.components.OfType<UI.Button>())
            b.onClick = new UI.Button.ButtonClickedEvent { listeners = b.onClick.listeners.ConvertAll(l => l.Method.CreateDelegate<Action>(copy.components[original.components.IndexOf((Component)l.Target)])) };
        return copy;
    }
}
public class Component : Object {
    public GameObject gameObject;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}
public class Transform : Component { public Transform parent; }
public class RectTransform : Transform { public Vector2 sizeDelta; }
public record struct Vector2(float x, float y);
public class Sprite : Object { }
public class GameObject : Object {
    public string tag;
    public bool activeSelf = true;
    public Transform transform = new RectTransform();
    public List<Component> components = new();
    public GameObject(string name) {
        this.name = name;
        transform.gameObject = this;
        Engine.Scene.Add(this);
    }
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) { activeSelf = value; }
    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
    public T GetComponent<T>() => transform is T t ? t : components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Searches only this object and its direct children, inactive ones too; Unity searches all
    /// descendants and skips inactive ones by default.
    /// </summary>
    public T GetComponentInChildren<T>() => Engine.Scene.Where(g => g == this || g.transform.parent == transform).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    /// <summary>
    /// Inactive objects can match here; Unity returns only an active tagged object.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.Scene.Find(g => g.tag == tag);
}
public class MonoBehaviour : Component {
    internal bool started;
    public void StartCoroutine(IEnumerator routine) { Engine.Step(routine); }
    public static void print(object message) { Console.WriteLine(message); }
}
public record WaitForSeconds(float seconds);
public class WWW {
    Task<byte[]> download;
    public WWW(string url) {
        download = new HttpClient().GetByteArrayAsync(url);
    }
    public bool isDone => download.IsCompleted;
    public string error => download.IsCompletedSuccessfully ? null : "" + download.Status;
    public byte[] bytes => download.IsCompletedSuccessfully ? download.Result : [];
}
public static class Engine {
    public static Action<string> Build;
    public static List<GameObject> Scene = new();
    public static float Time;
    static int frame;
    static string loading;
    static List<(IEnumerator routine, Func<bool> ready)> routines = new();
    public static void Load(string scene) { loading = scene; }
    public static void Frame(float seconds) {
        frame++;
        Time += seconds;
        if (loading != null) {
            Scene.Clear();
            routines.Clear();
            Build(loading);
            loading = null;
        }
        List<MonoBehaviour> fresh;
        while ((fresh = Live().FindAll(b => !b.started)).Count > 0)
            fresh.ForEach(b => { b.started = true; Call(b, "Start"); });
        Live().ForEach(b => Call(b, "Update"));
        routines.FindAll(r => r.ready()).ForEach(r => { routines.Remove(r); Step(r.routine); });
    }
    static List<MonoBehaviour> Live() => Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
    static void Call(MonoBehaviour b, string message) {
        b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(b, null);
    }
    internal static void Step(IEnumerator routine) {
        if (routine.MoveNext()) {
            int started = frame;
            float end = Time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            var www = routine.Current as WWW;
            routines.Add((routine, () => www?.isDone ?? (frame > started && Time >= end)));
        }
    }
}
public static class Application {
    public static string version = "1.0";
    public static string dataPath = Path.GetFullPath("Assets");
    public static void LoadLevel(int index) { Engine.Load(index.ToString()); }
}
public static class Resources {
    public static Object Load(string path, Type type) {
        var folder = new DirectoryInfo(Path.Combine(Application.dataPath, "Resources"));
        // Returns a bare Sprite named by the path if any matching file exists, ignoring the type
        // and the file's contents, whereas Unity loads the asset itself.
        return folder.Exists && folder.GetFiles(path + ".*").Any() ? new Sprite { name = path } : null;
    }
}
public static class PlayerPrefs {
    /// <summary>
    /// Values are kept in memory only, unlike Unity, which saves prefs to disk.
    /// </summary>
    static Dictionary<string, int> ints = new();
    public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;
    public static void SetInt(string key, int value) { ints[key] = value; }
    public static void DeleteAll() { ints.Clear(); }
}
public enum KeyCode { D }
public static class Input {
    public static KeyCode? held;
    public static bool GetKey(KeyCode key) => held == key;
}
public static class Random {
    static System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
}
public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
public class ExecuteInEditMode : Attribute { }
public class SerializeField : Attribute { }
