using System.Collections.Generic;
using UnityEngine;

// Reads text files from Resources
public static class FileMgr
{
    // The text of the asset at path as the list's one entry (LevelData parses entry 0
    // as a whole JSON document); an empty list when there is no such asset
    public static List<string> ReadResourcesFile(string path)
    {
        List<string> contents = new List<string>();
        TextAsset textAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (textAsset != null)
        {
            contents.Add(textAsset.text);
        }
        return contents;
    }
}
