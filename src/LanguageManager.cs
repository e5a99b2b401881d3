/*
 * Holds the current language as a column index and a table from text IDs to strings of that
 * column. Init reads the saved index, defaulting to one chosen from the system language, and
 * InitLanguage rebuilds the table from the GameData_Language asset in the gamedatas bundle.
 * ChangeLanguage steps the index, saves it and rebuilds. GetLanguage looks strings up by ID and
 * logs an error when one is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    private static LanguageManager m_Instance;
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    public int m_LanguageNow { get; private set; }
    private Dictionary<string, string> m_LanguageDic = new Dictionary<string, string>();

    public void Init()
    {
        int _language = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLanguage, GetNowLanguage().ToString()).ToInt();
        InitLanguage(_language);
    }
    public void ChangeLanguage()
    {
        // Cycles through columns 1 to 7: after 7 comes 1, never 0, because column 0 holds the IDs.
        m_LanguageNow++;
        if (m_LanguageNow > 7)
        {
            m_LanguageNow = 1;
        }
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLanguage, m_LanguageNow.ToString());
        InitLanguage(m_LanguageNow);
    }

    private void InitLanguage(int language)
    {
        m_LanguageDic.Clear();
        TextAsset _gameDatas = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "GameData_Language");
        GameDatas _gameData = JsonUtility.FromJson<GameDatas>(_gameDatas.text);
        for (int i = 0; i < _gameData.Datas.Length; i++)
        {
            // Data[0] is the key and Data[language] its text, so every row needs more than
            // language entries; an ID appearing twice makes Add throw.
            m_LanguageDic.Add(_gameData.Datas[i].Data[0], _gameData.Datas[i].Data[language]);
        }
        m_LanguageNow = language;
    }

    public string GetLanguage(string languageID)
    {
        string _language = string.Empty;

        // On a miss TryGetValue overwrites _language with null, so callers receive null, not the
        // empty string it started as.
        if (!m_LanguageDic.TryGetValue(languageID, out _language))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", languageID));
        }
        return _language;
    }

    public string GetLanguage(LanguageID languageID)
    {
        // Enum members act as IDs through their number: a LanguageID whose value is 12 looks up
        // key "12".
        return GetLanguage(((int)languageID).ToString());
    }

    public bool ContainsKey(string languageID)
    {
        return m_LanguageDic.ContainsKey(languageID);
    }

    public int GetNowLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                // Chinese variants map to column 1; English and every other language fall back to
                // column 2.
                return 1;
            case SystemLanguage.English:
                return 2;
            default:
                return 2;
        }
    }
}
