/*
 * Saves and loads class objects by path, optionally encrypted, reporting through callbacks with a
 * SaveResult and a string; Load also passes the object back. Data can be cleared all at once or
 * one save at a time.
 */
using UnityEngine.Events;

public interface ISaveClass
{
    void Save<T>(T dataToSave, string path, UnityAction<SaveResult, string> CompleteMethod, bool encrypted) where T : class, new();

    void Load<T>(string path, UnityAction<T, SaveResult, string> LoadCompleteMethod, bool encrypted, bool fromResources) where T : class, new();

    void ClearAllData(string path);

    void ClearSingleSave(string path);
}
