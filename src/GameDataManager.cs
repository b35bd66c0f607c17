/*
 * Reads and writes the game's save file as LitJson text passed through Cypher, with a second
 * backup path. A static constructor registers the number conversions, Save writes either file, and
 * Read tries the main file, then the backup, and returns null when neither can be read or
 * decrypted. Callers turn the returned text back into objects with ToObject.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;

public class GameDataManager
{
    public static string PATH = Application.persistentDataPath + "/s.json";        // セーブ
    public static string BACKUPPATH = Application.persistentDataPath + "/s-b.json";        // セーブ

    /// <summary>
    /// LitJson has no built-in float handling here, so floats are written as doubles and read back
    /// from doubles. JSON ints are widened when a long field is the target.
    /// </summary>
    static GameDataManager()
    {
        JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
        JsonMapper.RegisterImporter<double, float>(input => Convert.ToSingle(input));
        JsonMapper.RegisterImporter<int, long>(input => Convert.ToInt64(input));
    }
    public static T ToObject<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }
    public static string ToJson(object obj)
    {
        return JsonMapper.ToJson(obj);
    }
    public static void Save(object obj, bool isBackup = false)
    {
        var path = PATH;
        if(isBackup == true)
        {
            path = BACKUPPATH;
        }
        File.WriteAllText(path, Cypher.Encrypt(ToJson(obj)));
    }

    /// <summary>
    /// Any exception from reading or decrypting the main file falls through to the backup. The user
    /// is notified only when the backup succeeds. A null return means neither file was usable.
    /// </summary>
    public static string Read()
    {
        string json;

        try
        {
            // 本セーブ確認
            json = File.ReadAllText(PATH);
            json = Cypher.Decrypt(json);
        }
        catch
        {
            try
            {
                // バックアップセーブ確認
                json = File.ReadAllText(BACKUPPATH);
                json = Cypher.Decrypt(json);
                GameManager.instance.NortificationCommon("セーブデータが破損していたため、自動バックアップから復旧しました");
            }
            catch
            {
                // 新規ニューゲーム
                return null;
            }
        }
        return json;
    }
}
