// Stand-in for Easy Save 2: values saved under "file" or "file?tag=name" keys, kept in text files (a line a tag)
// under Application.persistentDataPath. Ints, strings and lists of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    static (string file, string tag) Key(string key)
    {
        string[] parts = key.Split("?tag=");
        return (Path.Combine(Application.persistentDataPath, parts[0]), parts.Length > 1 ? parts[1] : "");
    }

    static Dictionary<string, string> Read(string file) =>
        File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

    public static bool Exists(string key)
    {
        (string file, string tag) = Key(key);
        return File.Exists(file) && (tag == "" || Read(file).ContainsKey(tag));
    }

    public static void Save<T>(T data, string key)
    {
        (string file, string tag) = Key(key);
        Dictionary<string, string> values = Read(file);
        values[tag] = data is IEnumerable list and not string ? string.Join(",", list.Cast<object>()) : data.ToString();
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(file, values.Select(v => v.Key + "\t" + v.Value));
    }

    static string Value(string key)
    {
        (string file, string tag) = Key(key);
        return Read(file)[tag];
    }

    public static T Load<T>(string key) => (T)Convert.ChangeType(Value(key), typeof(T));

    public static List<T> LoadList<T>(string key) =>
        Value(key).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(v => (T)Convert.ChangeType(v, typeof(T))).ToList();

    /// <summary>
    /// With a tag in the key, this stub deletes the whole file; Easy Save 2 deletes only that tag.
    /// </summary>
    public static void Delete(string key) => File.Delete(Key(key).file);
}
