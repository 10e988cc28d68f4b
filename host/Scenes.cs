// The engine's scene loading, done by hand: each builder creates the objects of one scene
// and wires them as the scene file would; missing art and content become blank placeholders.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("Map", Map);
        EngineHost.RegisterScene("GamePlay", GamePlay);
    }

    // A new object, optionally under a parent and with a tag.
    static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        if (tag != null) go.tag = tag;
        return go;
    }

    // A new object holding one component.
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static void Set(object target, string field, object value)
    {
        EngineHost.SetField(target, field, value);
    }
}
