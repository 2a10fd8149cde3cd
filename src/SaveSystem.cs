/*
 * Writes and reads one SaveData object as a binary file under Application.persistentDataPath.
 * Saving replaces the whole file. Loading returns null when no file exists, and the type binder
 * makes loading throw a SerializationException for any type outside a short list. DeleteSaveData
 * also sets PlayerControl.shouldLoad, so the next Save reloads, and so resets, the player's state
 * first.
 */
using System;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class SaveSystem
{
    /// <summary>
    /// The leading slash separates the file name from the directory path it is appended to.
    /// </summary>
    private static readonly string fileName = "/cubeChaos.savedata";

    // only the types that make up a save file may be read back
    private sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// These are the runtime types of SaveData and its fields.
        /// </summary>
        private static readonly Type[] allowedTypes = { typeof(SaveData), typeof(string), typeof(bool[]), typeof(int[]) };

        /// <summary>
        /// Compares only the full type name and ignores the assembly name. The first match is
        /// returned.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type allowedType in allowedTypes)
            {
                if (allowedType.FullName == typeName)
                {
                    return allowedType;
                }
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    public static void SavePlayer(SaveData data)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + fileName;
        // FileMode.Create truncates an existing file, so each save replaces the last one.
        FileStream stream = new FileStream(path, FileMode.Create);

        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static SaveData LoadPlayer()
    {
        string path = Application.persistentDataPath + fileName;

        if (File.Exists(path))
        {

            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            // The as cast gives null if the root object is not SaveData.
            return formatter.Deserialize(stream) as SaveData;
        }
        else
        {
            return null;
        }
    }

    public static void DeleteSaveData()
    {
        PlayerControl.shouldLoad = true;
        string path = Application.persistentDataPath + fileName;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public static bool SaveDataExists()
    {
        return File.Exists(Application.persistentDataPath + fileName);
    }

}
