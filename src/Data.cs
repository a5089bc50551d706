/*
 * Saves objects as binary files named tag.fileType under persistentDataPath. Every (tag, fileType)
 * pair saved through this class is also recorded in an index file, SavedDataInfo.dat, so that
 * files can later be deleted by type or all at once. The static constructor loads the index into
 * memory. Each save or bulk delete changes the list and then rewrites the whole index through
 * SaveInfo.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Linq;
using UnityEngine;
using System;

public static class Data
{
    /// <summary>
    /// One index entry. A file is identified by filename and fileType together.
    /// </summary>
    [Serializable]
    class SavedInfo
    {
        public string filename;
        private string asd;
        public string fileType = "dat";

    };

    /// <summary>
    /// The in-memory index, written out in full by SaveInfo after every change.
    /// </summary>
    private static List<SavedInfo> savedInfos;

    /// <summary>
    /// Loads the index once; if the file is missing or unreadable the list starts empty.
    /// </summary>
    static Data()
    {
        SavedInfo[] savedArray = null;
        try
        {
            savedArray = LoadObjectArray<SavedInfo>("SavedDataInfo", "dat");
        }
        catch (Exception)
        {
        }
        if (savedArray == null)
        {
            savedInfos = new List<SavedInfo>();
        }
        else
        {
            savedInfos = new List<SavedInfo>(savedArray);
        }
    }

    /// <summary>
    /// Uses a linear scan on both name and type. Saving "score" twice leaves one entry, but the
    /// index file is still rewritten.
    /// </summary>
    static void AddToIndex(string tag, string fileType)
    {
        bool foundInfo = false;
        SavedInfo newInfo = new SavedInfo();
        newInfo.filename = tag;
        newInfo.fileType = fileType;

        for (int i = 0; i < savedInfos.Count; i++)
        {
            if (savedInfos[i].filename == newInfo.filename && newInfo.fileType == savedInfos[i].fileType)
            {
                foundInfo = true;
            }
        }
        if (!foundInfo)
        {
            savedInfos.Add(newInfo);
        }

        SaveInfo();
    }

    /// <summary>
    /// The target file is created or truncated first, and the index is updated before the object is
    /// written.
    /// </summary>
    public static void SaveObject(string tag, object o, string fileType = "dat")
    {
        BinaryFormatter bf = new BinaryFormatter();
        using FileStream file = File.Create(Application.persistentDataPath + "//" + tag + "." + fileType);

        AddToIndex(tag, fileType);
        bf.Serialize(file, o);
        file.Close();

    }

    public static void SaveObjectArray<T>(string tag, T[] o, string fileType = "dat") where T : new()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using FileStream file = File.Create(Application.persistentDataPath + "//" + tag + "." + fileType);

        AddToIndex(tag, fileType);
        bf.Serialize(file, o);
        file.Close();
    }

    /// <summary>
    /// Returns null when the file is absent. A read or deserialize failure is not caught here.
    /// </summary>
    public static object LoadObject(string tag, string fileType = "dat")
    {
        if (File.Exists(Application.persistentDataPath + "//" + tag + "." + fileType))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "//" + tag + "." + fileType, FileMode.Open);
            object save = null;

            save = bf.Deserialize(file);

            file.Close();

            return save;
        }

        return null;

    }

    public static T[] LoadObjectArray<T>(string tag, string fileType = "dat") where T : new()
    {
        if (File.Exists(Application.persistentDataPath + "//" + tag + "." + fileType))
        {

            T[] save;
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "//" + tag + "." + fileType, FileMode.Open);

            // `as` yields null when the stored object is not a T[], so a missing file and a file
            // of another type both return null.
            save = bf.Deserialize(file) as T[];

            file.Close();

            return save;
        }

        return null;

    }

    public static void DeleteSavedData(string tag, string fileType = "dat")
    {
        // Only the file is removed, and its index entry stays. Later bulk deletes will try that
        // path again, and File.Delete does not throw for a missing file.
        File.Delete(Application.persistentDataPath + "//" + tag + "." + fileType);
    }

    public static void DeleteDataByFileType(string fileType)
    {
        // The loop runs backwards so that RemoveAt does not shift entries that have not been
        // visited yet.
        for (int i = savedInfos.Count - 1; i >= 0; i--)
        {
            if (savedInfos[i].fileType == fileType)
            {
                File.Delete(Application.persistentDataPath + "//" + savedInfos[i].filename + "." + savedInfos[i].fileType);
                savedInfos.RemoveAt(i);
            }
        }

        SaveInfo();

        // Afterwards, the remaining index entries are listed on screen through Debugger.
        Debug("dat");
    }

    public static void DeleteAllData()
    {
        for (int i = 0; i < savedInfos.Count; i++)
        {
            File.Delete(Application.persistentDataPath + "//" + savedInfos[i].filename + "." + savedInfos[i].fileType);
        }

        // The list is cleared only after the loop, so the forward loop sees every entry.
        savedInfos.Clear();
        SaveInfo();
    }

    private static void SaveInfo()
    {

        BinaryFormatter bf = new BinaryFormatter();
        // Uses a fixed name, so tag "SavedDataInfo" with type "dat" is the index's own file. The
        // array written here is what LoadObjectArray<SavedInfo> reads in the static constructor.
        FileStream file = File.Create(Application.persistentDataPath + "//" + "SavedDataInfo" + "." + "dat");

        bf.Serialize(file, savedInfos.ToArray());
        file.Close();
    }

    // debug all data
    public static void Debug(string fileType = "dat")
    {
        for (int i = 0; i < savedInfos.Count; i++)
        {
            Debugger.Log(savedInfos[i].filename + "." + savedInfos[i].fileType);
        }
    }
}
