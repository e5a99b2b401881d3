/*
 * Keeps two in-memory stores. One holds read-only tables loaded from asset bundle JSON, one per
 * DataFile value, keyed by each row's first cell. The other holds string settings grouped by file
 * name. Settings are read from disk once per file through FileManager, and every set or remove
 * writes that file's whole dictionary back as JSON. SerializationDictionary lets JsonUtility
 * handle a dictionary by storing it as parallel key and value lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameDataManager
{
    /// <summary>
    /// Maps file name to key to value; InitSerializeData fills it.
    /// </summary>
    public static readonly Dictionary<string, Dictionary<string, string>> m_SerializeDataes = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// Maps DataFile to a row's first cell to that whole row.
    /// </summary>
    public static readonly Dictionary<DataFile, Dictionary<string, string[]>> m_Dataes = new Dictionary<DataFile, Dictionary<string, string[]>>();
    public static void Init()
    {
        InitDatas();//表格
        //序列化数据
        InitSerializeData(AppConst.GameGlobalFile);
    }
    //读取表格
    private static void InitDatas()
    {
        // Enum.GetNames and Enum.GetValues return in the same order, so index i gives a matching
        // name and value; the cast needs int-backed values.
        string[] fileNames = Enum.GetNames(typeof(DataFile));
        int[] indexs = (int[])Enum.GetValues(typeof(DataFile));
        for (int i = 0; i < fileNames.Length; i++)
        {
            // Each table asset is named "GameData_" plus the enum member name.
            TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "GameData_" + fileNames[i]);
            GameDatas gameDatas = JsonUtility.FromJson<GameDatas>(textAsset.text);

            Dictionary<string, string[]> dataes = new Dictionary<string, string[]>();
            for (int j = 0; j < gameDatas.Datas.Length; j++)
            {
                // A row's first cell is its key, so two rows with the same first cell in one table
                // throw from Dictionary.Add.
                dataes.Add(gameDatas.Datas[j].Data[0], gameDatas.Datas[j].Data);
            }

            m_Dataes.Add((DataFile)indexs[i], dataes);
        }
    }
    /// <summary>
    /// 初始化序列化数据
    /// </summary>
    public static void InitSerializeData(string fileName)
    {
        // A file that is already loaded is not read again, so later calls cannot reset it.
        if (m_SerializeDataes.ContainsKey(fileName))
            return;
        SerializationDictionary<string, string> tmpData
            = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(fileName));
        // A null parse result leaves the file with an empty dictionary.
        m_SerializeDataes.Add(fileName
            , tmpData == null ? new Dictionary<string, string>() : tmpData.ToDictionary());
    }
    /// <summary>
    /// 获取序列化数据
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns>string</returns>
    public static string GetSerializeData(string fileName, string key, string defaultValue = "")
    {
        if (m_SerializeDataes.TryGetValue(fileName, out Dictionary<string, string> datas)
            && datas.TryGetValue(key, out string value))
        {
            return value;
        }
        else
            return defaultValue;
    }
    /// <summary>
    /// 设置序列化数据
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetSerializeData(string fileName, string key, string value)
    {
        // Files never passed to InitSerializeData are ignored: nothing is stored or written.
        if (m_SerializeDataes.TryGetValue(fileName, out Dictionary<string, string> datas))
        {
            if (datas.ContainsKey(key))
                datas[key] = value;
            else
                datas.Add(key, value);
            // The whole dictionary is written on each change, so the file holds every key, not
            // just the changed one.
            string temp = JsonUtility.ToJson(new SerializationDictionary<string, string>(datas));
            FileManager.WriteFile(fileName, temp);
        }
    }
    /// <summary>
    /// 移出序列化数据
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="key"></param>
    public static void RemoveSerializeData(string fileName, string key)
    {
        if (m_SerializeDataes.TryGetValue(fileName, out Dictionary<string, string> datas))
        {
            if (datas.ContainsKey(key))
                datas.Remove(key);

            string temp = JsonUtility.ToJson(new SerializationDictionary<string, string>(datas));
            FileManager.WriteFile(fileName, temp);
        }
    }
    /// <summary>
    /// 获取表格数据
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string[] GetData(DataFile fileName, string key)
    {
        // Never returns null: an unknown table or key gives an empty array.
        if (m_Dataes.TryGetValue(fileName, out Dictionary<string, string[]> datas)
            && datas.TryGetValue(key, out string[] value))
        {
            return value;
        }
        else
            return new string[] { };
    }
}

/// <summary>
/// 列表序列化
/// </summary>
/// <typeparam name="T"></typeparam>
[System.Serializable]
public class SerializationList<T>
{
    [SerializeField]
    List<T> target;
    public SerializationList(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList() { return target; }
}
/// <summary>
/// 字典序列化类
/// </summary>
/// <typeparam name="TKey"></typeparam>
/// <typeparam name="TValue"></typeparam>
[System.Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    public List<TKey> keys;
    [SerializeField]
    public List<TValue> values;
    private Dictionary<TKey, TValue> target;
    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }
    public Dictionary<TKey, TValue> ToDictionary() { return target; }

    /// <summary>
    /// A Dictionary's Keys and Values enumerate in the same order, so keys[i] pairs with values[i].
    /// </summary>
    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Pairs by index up to the shorter list, so extra keys or values are dropped.
        var count = Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}

[System.Serializable]
public class GameDatas
{
    /// <summary>
    /// Target type for JsonUtility; each GameData row is one array of cells.
    /// </summary>
    public GameData[] Datas;
}

[System.Serializable]
public class GameData
{
    public string[] Data;
}
