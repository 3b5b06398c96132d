/*
 * Loads a level's serialized ".ldat" bytes from the streaming-assets folder and hands them to
 * callbacks. Read builds the path from the level name. A URL-style path is fetched through the WWW
 * coroutine; any other path is read synchronously with File. Callers receive results only through
 * onSuccess or onFailure, so for a URL path the results arrive after Read has returned.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using CsvHelper;

public class LevelStorage : SingletonInitializationBehaviour<LevelStorage> {

    /// <summary>
    /// The trailing slash lets Read append the level name directly, so "Level1" becomes
    /// ".../Project/LevelsSerialized/Level1.ldat".
    /// </summary>
    private static string GetSerializedLevelDirectoryPath()
    {
        return Application.streamingAssetsPath + "/Project/LevelsSerialized/";
    }

    /// <summary>
    /// Steps one folder up from Application.dataPath, which in the editor resolves next to the
    /// project's Assets folder.
    /// </summary>
    private static string GetEditorLevelDataDirectoryPath()
    {
        return Application.dataPath + "/../EditorLevelData/";
    }

    public void Read(string levelName, Action<byte[]> onSuccess, Action onFailure = null)
    {
        Debug.Log ("Reading Level " + levelName + ".ldat");

        string path = GetSerializedLevelDirectoryPath() + levelName + ".ldat";

        byte[] data = new byte[0];

        // File cannot open a "://" path, so such paths go through WWW instead.
        if (path.Contains("://"))
        {
            StartCoroutine(yieldLoadFile(path, onSuccess, onFailure));
        }
        else
        {
            // Any read error, such as a missing file, goes to onFailure instead of propagating;
            // onSuccess is called only with the full file contents, outside the catch.
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                if (onFailure != null)
                {
                    onFailure();
                }
                return;
            }
            if (onSuccess != null)
            {
                onSuccess(data);
            }
        }
    }

    /// <summary>
    /// Waits for the request to finish. On error it logs, calls onFailure and disposes. Otherwise
    /// it passes the downloaded bytes to onSuccess and then disposes.
    /// </summary>
    private IEnumerable yieldLoadFile(string path, Action<byte[]> onSuccess, Action onFailure = null)
    {
        WWW www = new WWW(path);
        yield return www;
        if (!string.IsNullOrEmpty (www.error))
        {
            Debug.LogError (www.error);
            if (onFailure != null)
            {
                onFailure ();
            }
            www.Dispose ();
            yield break;
        }
        onSuccess (www.bytes);
        www.Dispose ();
    }
}
