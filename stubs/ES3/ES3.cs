// Stand-in for Easy Save 3 (ES3): cached save files kept in memory and written as JSON under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
    private const string DefaultFile = "SaveData.es3";
    private static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { IncludeFields = true };

    // Keyed by full path, so a new persistentDataPath starts with nothing cached.
    private static readonly Dictionary<string, JsonObject> sCache = new Dictionary<string, JsonObject>();

    private static string FullPath(string file) => Path.Combine(Application.persistentDataPath, file);

    private static JsonObject ReadDisk(string path) =>
        File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : null;

    /// <summary>The file's cache, read from disk first if not cached; with no disk file, empty (kept only if create).</summary>
    private static JsonObject Cached(string file, bool create = true)
    {
        var path = FullPath(file);
        if (!sCache.TryGetValue(path, out var cache))
        {
            cache = ReadDisk(path);
            if (cache == null)
            {
                cache = new JsonObject();
                if (!create) return cache;
            }
            sCache[path] = cache;
        }
        return cache;
    }

    public static void Save<T>(string key, T value)
    {
        Cached(DefaultFile)[key] = JsonSerializer.SerializeToNode(value, sOptions);
    }

    public static T Load<T>(string key, T defaultValue)
    {
        return Cached(DefaultFile, false).TryGetPropertyValue(key, out var node) ? Deserialize<T>(node) : defaultValue;
    }

    public static T Load<T>(string key)
    {
        if (!Cached(DefaultFile, false).TryGetPropertyValue(key, out var node))
        {
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in " + DefaultFile);
        }
        return Deserialize<T>(node);
    }

    private static T Deserialize<T>(JsonNode node) => node == null ? default : node.Deserialize<T>(sOptions);

    /// <summary>Loads the disk file into the cache; with no disk file the cache is kept or made empty.</summary>
    public static void CacheFile(string file)
    {
        var path = FullPath(file);
        var disk = ReadDisk(path);
        if (disk != null) sCache[path] = disk;
        else if (!sCache.ContainsKey(path)) sCache[path] = new JsonObject();
    }

    public static void StoreCachedFile()
    {
        var path = FullPath(DefaultFile);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, Cached(DefaultFile).ToJsonString());
    }

    public static string LoadRawString()
    {
        var path = FullPath(DefaultFile);
        return File.Exists(path) ? File.ReadAllText(path) : Cached(DefaultFile, false).ToJsonString();
    }

    /// <summary>Writes the default file's text to disk and drops its cache.</summary>
    public static void SaveRaw(string text)
    {
        var path = FullPath(DefaultFile);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        sCache.Remove(path);
    }

    public static bool FileExists(string file)
    {
        var path = FullPath(file);
        return File.Exists(path) || sCache.ContainsKey(path);
    }

    public static void DeleteFile(string file)
    {
        var path = FullPath(file);
        if (File.Exists(path)) File.Delete(path);
        sCache.Remove(path);
    }
}
