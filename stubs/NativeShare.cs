// Stand-in for the NativeShare plugin: collects the files and logs the share.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    private readonly List<string> files = new List<string>();

    public NativeShare AddFile(string filePath, string mime = null)
    {
        files.Add(filePath);
        return this;
    }

    public void Share() { Debug.Log("NativeShare: sharing " + string.Join(", ", files)); }
}
