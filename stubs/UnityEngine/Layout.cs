// Stand-in for the Unity engine (UnityEngine): prefab layouts, plain text files `[-]path[: Comp1 Comp2]`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // One GameObject a line: the first is the root (its name is the path), the others are paths relative to
    // the root, parents first; a leading '-' makes it inactive. The tree is a prefab asset: constructors run,
    // no messages, not in the scene, until it is Instantiate'd.
    internal static class Layout
    {
        private static readonly Dictionary<string, Type> sTypes = new();

        internal static GameObject Build(string file)
        {
            GameObject root = null;
            var byPath = new Dictionary<string, GameObject>();
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Trim();
                if (line.Length == 0) continue;
                var active = line[0] != '-';
                if (!active) line = line.Substring(1).Trim();
                var colon = line.IndexOf(':');
                var path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                var components = colon < 0 ? Array.Empty<string>() : line.Substring(colon + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                GameObject go;
                if (root is null)
                {
                    go = root = new GameObject(true, path);
                }
                else
                {
                    var cut = path.LastIndexOf('/');
                    var parent = cut < 0 ? root : byPath.TryGetValue(path.Substring(0, cut), out var p) ? p
                        : throw new InvalidDataException($"{file}: parent of '{path}' is not listed before it");
                    go = new GameObject(true, path.Substring(cut + 1));
                    go.transform.Attach(parent.transform);
                    byPath[path] = go;
                }
                go.mActiveSelf = active;
                foreach (var c in components) go.CreateComponent(FindType(c, file));
            }
            return root;
        }

        // A component type by full or short name, from every loaded assembly.
        private static Type FindType(string name, string file)
        {
            if (sTypes.TryGetValue(name, out var type)) return type;
            var found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters).ToList();
            var matches = found.Where(t => t.FullName == name).ToList();
            if (matches.Count == 0) matches = found.Where(t => t.Name == name).ToList();
            if (matches.Count != 1)
                throw new InvalidDataException($"{file}: component '{name}' matches {matches.Count} types");
            return sTypes[name] = matches[0];
        }
    }
}
