/*
 * Saves and loads text files under Application.persistentDataPath, storing the UTF-8 bytes of the
 * text as a Base64 string; ReadFile reverses both steps.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class FileManager
{
    public static bool WriteFile(string fileName, string txt)
    {
        // The text is encoded before the write, so "hi" is stored as "aGk=".
        txt = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(txt));
        try
        {
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + fileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.Write(txt);
                    sw.Flush();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            // Write errors are logged and reported as false instead of thrown.
            return false;
        }
        return true;
    }

    public static string ReadFile(string fileName)
    {
        string filePath = Application.persistentDataPath + "//" + fileName;
        // A missing file or a read error gives an empty string, and decoding an empty string also
        // gives an empty string.
        if (!File.Exists(filePath))
        {
            return string.Empty;
        }

        string result = string.Empty;
        try
        {
            using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    result = sr.ReadToEnd();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return string.Empty;
        }
        result = Encoding.UTF8.GetString(System.Convert.FromBase64String(result));
        return result;
    }

    public static void DeleteFile(string fileName)
    {
        string filePath = Application.persistentDataPath + "/" + fileName;
        // Deleting a missing file does nothing, and other errors are only logged.
        if (!File.Exists(filePath))
        {
            return;
        }

        try
        {
            File.Delete(filePath);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
}
