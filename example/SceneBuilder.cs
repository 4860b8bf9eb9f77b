// What a scene file gives the engine, done in code: objects built under an inactive root, kept by
// name, their fields set, then woken together by Load, which leaves them at the scene's top level.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneBuilder
{
    public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    public readonly GameObject root = new GameObject("Scene");
    private bool loaded;

    public SceneBuilder() { root.SetActive(false); }

    public GameObject this[string name] { get { return objects[name]; } }

    public string Text(string name) { return objects[name].GetComponent<Text>().text; }

    // A new object under parent (the scene root by default), kept by its name.
    public GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent ?? (loaded ? null : root.transform), false);
        go.SetActive(active);
        objects[name] = go;
        return go;
    }

    // Wakes every object built so far, as a scene load does, then takes them out of the root.
    public void Load()
    {
        root.SetActive(true);
        foreach (Transform child in root.transform) child.SetParent(null, false);
        loaded = true;
    }

    public Text MakeText(string name, Transform parent = null) { return Make(name, parent).AddComponent<Text>(); }

    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }
}
