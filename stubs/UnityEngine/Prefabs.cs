// Stand-in for Unity's prefab assets (UnityEngine): a prefab in Resources is a JSON object with a name, a local
// position and scale, components by type name with their serialized fields, and children; a reference to an object
// or component of the prefab is its path from the prefab's root ("" for the root).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    static class Prefabs
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        static GameObject holder;

        // A prefab waits under an inactive holder that outlives scene loads, so it never wakes; Instantiate copies it.
        internal static GameObject Load(string path, string json)
        {
            if (loaded.TryGetValue(path, out var go) && go) return go;
            if (!holder) { holder = new GameObject("[Prefabs]"); holder.SetActive(false); Object.DontDestroyOnLoad(holder); }
            var links = new List<Action>();
            Engine.Build(() => go = Build(JsonDocument.Parse(json).RootElement, holder.transform, null, links));
            foreach (var link in links) link();
            // As the editor saves a prefab, its unset references filled.
            foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true)) Engine.Fill(c);
            return loaded[path] = go;
        }

        static GameObject Build(JsonElement e, Transform parent, Transform root, List<Action> links)
        {
            var go = new GameObject(e.GetProperty("name").GetString());
            go.transform.SetParent(parent, false);
            root = root ?? go.transform;
            foreach (var p in e.EnumerateObject())
            {
                if (p.Name == "children") foreach (var child in p.Value.EnumerateArray()) Build(child, go.transform, root, links);
                else if (p.Name == "position") go.transform.localPosition = JsonSerializer.Deserialize<Vector3>(p.Value.GetRawText(), options);
                else if (p.Name == "scale") go.transform.localScale = JsonSerializer.Deserialize<Vector3>(p.Value.GetRawText(), options);
                else if (p.Name != "name")
                {
                    var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == p.Name && t.IsSubclassOf(typeof(Component)));
                    var c = go.GetComponent(type) ?? go.AddComponent(type);
                    foreach (var v in p.Value.EnumerateObject())
                    {
                        var f = Engine.Fields(type).First(x => x.Name == v.Name);
                        var value = v.Value;
                        links.Add(() => f.SetValue(c, Value(value, f.FieldType, root)));
                    }
                }
            }
            return go;
        }

        static object Value(JsonElement v, Type t, Transform root)
        {
            if (t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()))
            {
                var items = v.EnumerateArray().Select(x => Value(x, t.GetElementType(), root)).ToArray();
                var a = Array.CreateInstance(t.GetElementType(), items.Length);
                Array.Copy(items, a, items.Length);
                return a;
            }
            if (!typeof(Object).IsAssignableFrom(t)) return JsonSerializer.Deserialize(v.GetRawText(), t, options);
            var path = v.GetString();
            var target = path == "" ? root : root.Find(path);
            return t == typeof(GameObject) ? target.gameObject : target.GetComponent(t);
        }
    }
}
