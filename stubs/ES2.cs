// Stand-in for the Easy Save 2 plug-in (ES2), which no registry serves: a small working replacement that
// writes each saved value as a TAG=value line into its file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ES2Settings
{
}

public static class ES2
{
    // identifier is "FILE?tag=TAG"; saving a tag again replaces its line.
    public static void Save<T>(T value, string identifier, ES2Settings settings)
    {
        var parts = identifier.Split(new[] { "?tag=" }, System.StringSplitOptions.None);
        var path = Path.Combine(Application.persistentDataPath, parts[0]);
        var lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
        var key = parts[1] + "=";
        var line = key + value;
        var at = lines.FindIndex(saved => saved.StartsWith(key));
        if (at < 0) lines.Add(line);
        else lines[at] = line;
        File.WriteAllLines(path, lines);
    }
}
