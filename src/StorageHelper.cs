/*
 * Saves text files under the persistent data path through an in-memory cache and a background
 * coroutine. WriteFile creates the needed folders, stores the data in the cache and queues the
 * path; the coroutine, started by the first write, later writes the queued files one at a time.
 * ReadFile serves cached data before touching disk, so a write is visible to reads at once, even
 * before it reaches disk. ClearCache wipes the cache, the queue, PlayerPrefs and the files,
 * keeping only the editor user id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class StorageHelper
{
    static bool _writeCoroutine;

    public static void WriteFile(string name, string data, bool backupFlag = false)
    {
        var collection = new List<string>();
        collection.Add(CoreBase.PersistentDataPath);

        // Both slash styles become the platform separator, so the name splits into its folder
        // parts; "a/b\c.txt" yields "a", "b" and "c.txt".
        name = name.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);

        collection.AddRange(name.Split(Path.DirectorySeparatorChar));

        // The coroutine starts on the first write and never stops, so later calls only add to the
        // queue.
        if (!_writeCoroutine)
        {
            _writeCoroutine = true;
            CoreBase.Game.StartCoroutine(WriteFileCoroutine());
        }

        var result = string.Empty;
        for (int i = 0, cnt = collection.Count; i < cnt; i++)
        {
            result = string.IsNullOrEmpty(result) ? collection[i] : Path.Combine(result, collection[i]);
            // The last part is the file name, so no folder is created for it.
            if (i == cnt - 1)
            {
                break;
            }

            if (!Directory.Exists(result))
            {
                Directory.CreateDirectory(result);
            }
        }

        var data1 = new FileData
        {
            Data = data,
            Backup = backupFlag
        };

        // A repeated write to the same path replaces the pending data and keeps a single queue
        // entry.
        _memoryCache[result] = data1;
        if (!_filesToWrite.Contains(result))
            _filesToWrite.Add(result);
    }

    private static readonly Dictionary<string, FileData> _memoryCache = new Dictionary<string, FileData>();
    private static readonly List<string> _filesToWrite = new List<string>();

    public static string ReadFile(string name)
    {
        name = name.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);

        var result = Path.Combine(CoreBase.PersistentDataPath, name);

        // Cache entries stay after they are written, so a file written through here is read from
        // memory until ClearCache.
        if (_memoryCache.ContainsKey(result))
        {
            return _memoryCache[result].Data;
        }

        try
        {
            // Checking if file exists
            return File.Exists(result) ? File.ReadAllText(result) : null;
        }
        catch (Exception e)
        {
            CoreBase.LogError("StorageHelper.ReadFile: Failed to read file: '{0}', exception:\n{1}", result, e);
            return null;
        }
    }

    /// <summary>
    /// This checks disk only, so a file still waiting in the queue reports false.
    /// </summary>
    public static bool FileExists(string name)
    {
        name = name.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);

        var result = Path.Combine(CoreBase.PersistentDataPath, name);

        return File.Exists(result);
    }

    private class FileData
    {
        public string Data;
        public bool Backup;
    }

    /// <summary>
    /// Each pass waits two frames, then writes the most recently queued path, so the newest file is
    /// written first.
    /// </summary>
    private static IEnumerator WriteFileCoroutine()
    {
        yield return null;

        while (true)
        {
            yield return null;
            yield return null;

            if (_filesToWrite.Count == 0)
                continue;

            var path = _filesToWrite[_filesToWrite.Count - 1];

            if (!_memoryCache.ContainsKey(path))
                continue;

            var data = _memoryCache[path];

            try
            {
                // Deleting first matters because File.OpenWrite does not truncate, and shorter new
                // data would leave old bytes at the end. A failed delete drops the path from the
                // queue without retrying.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception e)
            {
                CoreBase.LogError("StorageHelper.WriteFile: Failed to delete file: '{0}', exception:\n{1}", path, e);
                _filesToWrite.RemoveAt(_filesToWrite.Count - 1);
                continue;
            }

            var exception = false;
            try
            {
                var stream = File.OpenWrite(path);
                var bytes = Encoding.UTF8.GetBytes(data.Data);
                stream.Write(bytes, 0, bytes.Length);
                stream.Flush();
                stream.Close();
                stream.Dispose();
            }
            catch (Exception e)
            {
                CoreBase.LogError("StorageHelper.WriteFile: Failed to write file: '{0}', exception:\n{1}", path, e);
                CoreBase.GCCollect();
                exception = true;
            }

            // A failed write leaves the path queued, so it is retried after the longer two-second
            // pause.
            if (!exception)
            {
                _filesToWrite.RemoveAt(_filesToWrite.Count - 1);
            }

            yield return new WaitForSeconds(exception ? 2.0f : 0.5f);
        }

    }

    public static void ClearCache()
    {
        // The editor user id is kept here and restored after PlayerPrefs.DeleteAll, so it survives
        // the wipe.
        var userID = PlayerPrefs.GetString("EditorUserId");

        Caching.CleanCache();

        PlayerPrefs.DeleteAll();

        _memoryCache.Clear();
        _filesToWrite.Clear();

        try
        {
            string[] files = Directory.GetFiles(CoreBase.PersistentDataPath);
            foreach (var file in files)
            {
                File.Delete(file);
            }

            string[] dirs = Directory.GetDirectories(CoreBase.PersistentDataPath);
            foreach (var dir in dirs)
            {
                Directory.Delete(dir, true);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("ClearCache: exception:\n" + e + "\n");
        }

        try
        {
            Directory.Delete(CoreBase.PersistentDataPath, true);
        }
        catch (Exception e)
        {
            Debug.LogWarning("ClearCache: exception:\n" + e + "\n");
        }

        PlayerPrefs.SetString("EditorUserId", userID);
        PlayerPrefs.Save();
    }
}
