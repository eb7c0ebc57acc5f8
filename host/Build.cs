// Small helpers for the scene and prefab builders.
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    public static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = Object(name, parent, x, y);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    // A uGUI object: its Transform is a RectTransform.
    public static GameObject UI(string name, Transform parent = null)
    {
        GameObject go = Object(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A uGUI button with an Image and a child "Text"; the start clicks it by that text or by its name.
    public static Button Button(string name, Transform parent, string text = "")
    {
        GameObject go = UI(name, parent);
        go.AddComponent<Image>();
        Text(nameof(Text), go.transform, text);
        return go.AddComponent<Button>();
    }

    public static GameObject Canvas(string name, Transform parent = null)
    {
        GameObject go = UI(name, parent);
        go.AddComponent<GraphicRaycaster>();
        return go;
    }

    public static int Layer(string name) { return LayerMask.NameToLayer(name); }
}
