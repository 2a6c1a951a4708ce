/*
 * Stores PlayerData as JSON in a single save.pdtf file under Application.persistentDataPath.
 * Saving overwrites the file with a copy of the data, loading parses it back, and deleting removes
 * it.
 */
using UnityEngine;
using System.IO;

public static class SaveSystem
{
    public static void SaveInfo(PlayerData player) //THIS METHOD SAVES THE CURRENT STATS
    {
        string path = Application.persistentDataPath + "/save.pdtf";

        PlayerData newData = new PlayerData(player);

        // FileMode.Create truncates an existing file. Closing the writer flushes the text and also
        // closes the stream.
        FileStream stream = new FileStream(path, FileMode.Create);
        StreamWriter writer = new StreamWriter(stream);

        writer.Write(JsonUtility.ToJson(newData));
        Debug.Log("Serialization done");
        writer.Close();
    }

    public static PlayerData LoadInfo() //THIS METHOD LOADS THE DATA FROM THE SAVE FILE
    {
        string path = Application.persistentDataPath + "/save.pdtf";

        if (File.Exists(path))
        {
            Debug.Log("File esiste");

            FileStream stream = new FileStream(path, FileMode.Open);
            PlayerData data = null;
            // An empty file skips parsing and leaves data null.
            if (stream.Length > 0)
            {
                StreamReader reader = new StreamReader(stream);
                data = JsonUtility.FromJson<PlayerData>(reader.ReadToEnd());

                Debug.Log("Serialization done");
            }

            stream.Close();

            // Returns null both for an empty file and for a missing one, so callers must handle
            // null.
            return data;
        }
        return null;
    }

    public static void DeleteAllData()
    {
        string path = Application.persistentDataPath + "/save.pdtf";

        if(File.Exists(path))
        {
            File.Delete(path);
        }
    }
}
