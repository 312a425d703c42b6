// Stand-in for the save plugin (SaveManager, BinarySerializationUtility): JSON through JsonUtility,
// written to the file at the path given, optionally run through a simple reversible byte transform.
// Every callback runs before the call returns.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

public class SaveManager : ISaveClass
{
    private static SaveManager instance;
    public static SaveManager Instance { get { return instance ?? (instance = new SaveManager()); } }

    public void Save<T>(T dataToSave, string path, UnityAction<SaveResult, string> CompleteMethod, bool encrypted) where T : class, new()
    {
        try
        {
            byte[] bytes = BinarySerializationUtility.GetBytes(JsonUtility.ToJson(dataToSave));
            if (encrypted)
                BinarySerializationUtility.EncryptData(ref bytes);
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllBytes(path, bytes);
        }
        catch (Exception e)
        {
            CompleteMethod?.Invoke(SaveResult.Error, "Save failed at " + path + ": " + e.Message);
            return;
        }
        CompleteMethod?.Invoke(SaveResult.Success, string.Empty);
    }

    public void Load<T>(string path, UnityAction<T, SaveResult, string> LoadCompleteMethod, bool encrypted, bool fromResources = false) where T : class, new()
    {
        string json;
        try
        {
            if (fromResources)
            {
                // Resource files are plain text; the flag is not applied to them.
                TextAsset asset = Resources.Load<TextAsset>(path);
                json = asset == null ? null : asset.text;
            }
            else if (!File.Exists(path))
            {
                json = null;
            }
            else
            {
                byte[] bytes = File.ReadAllBytes(path);
                if (encrypted)
                    BinarySerializationUtility.DecryptData(ref bytes);
                json = BinarySerializationUtility.GetString(bytes);
            }
        }
        catch (Exception e)
        {
            LoadCompleteMethod?.Invoke(default(T), SaveResult.Error, "Load failed at " + path + ": " + e.Message);
            return;
        }

        if (string.IsNullOrEmpty(json))
        {
            LoadCompleteMethod?.Invoke(default(T), SaveResult.EmptyData, "No data at " + path);
            return;
        }

        T data;
        try
        {
            data = JsonUtility.FromJson<T>(json);
        }
        catch (Exception e)
        {
            LoadCompleteMethod?.Invoke(default(T), SaveResult.Error, "Could not read " + path + ": " + e.Message);
            return;
        }
        if (data == null)
            LoadCompleteMethod?.Invoke(default(T), SaveResult.EmptyData, "No data at " + path);
        else
            LoadCompleteMethod?.Invoke(data, SaveResult.Success, string.Empty);
    }

    public void ClearAllData(string path)
    {
        if (Directory.Exists(path))
            foreach (string file in Directory.GetFiles(path))
                File.Delete(file);
    }

    public void ClearSingleSave(string path)
    {
        if (File.Exists(path))
            File.Delete(path);
    }
}

public static class BinarySerializationUtility
{
    private static readonly byte[] key = Encoding.ASCII.GetBytes("ShipSimulatorLocalSaveKey");

    public static byte[] GetBytes(string text) { return Encoding.UTF8.GetBytes(text); }

    public static string GetString(byte[] bytes) { return Encoding.UTF8.GetString(bytes); }

    // XOR with a key stream that depends on the key and the position: applying it twice gives the
    // bytes back, so DecryptData is the same transform.
    public static void EncryptData(ref byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
            data[i] ^= (byte)(key[i % key.Length] ^ (i * 31 + 7));
    }

    public static void DecryptData(ref byte[] data) { EncryptData(ref data); }
}
