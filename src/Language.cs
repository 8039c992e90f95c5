/*
 * Loads localized strings from the Cfg/Language and Cfg/tip resource tables and returns them by id
 * in the current language. The instance property creates the single Language on first access and
 * loads both tables at that point, so later lookups see filled lists. Each row holds an id
 * followed by one string per LaunguageType. SetLanguage picks which column GetText and GetTipsText
 * return.
 */
using System.Collections.Generic;
using UnityEngine;
public enum LaunguageType
{
    CN, EN
}

public class LanguageInfo
{
    public string[] contents = new string[2];
    public int id { get; set; }
}

public class Language
{
    static Language _instance;

    public static Language instance { get
        {
            if (_instance == null)
            {
                _instance = new Language();
                _instance.Load();
                _instance.LoadPlayTips();
            }
            return _instance;

        } }

    public List<LanguageInfo> _infos = new List<LanguageInfo>();
    public List<LanguageInfo> _tipsInfos = new List<LanguageInfo>();

    LaunguageType _type = LaunguageType.EN;
    public void Load()
    {
        DataTable dataTable = TableFileReader.ReadTableFileFromRes("Cfg/Language", true);
        for (int i = 0; i < dataTable.rows.Count; i++)
        {
            LanguageInfo info = new LanguageInfo();
            int index = 0;
            info.id = dataTable.GetInt(i, index++, 0);
            // (int)(EN + 1) is 2, the number of languages, so table columns 1 and 2 fill
            // contents[0] (CN) and contents[1] (EN). A new enum value would also need a larger
            // contents array.
            for (int j = 0; j < (int)(LaunguageType.EN + 1); j++)
            {
                info.contents[j] = dataTable.GetString(i, index++, string.Empty);
            }
            _infos.Add(info);
        }
    }

    public void LoadPlayTips()
    {
        DataTable dataTable = TableFileReader.ReadTableFileFromRes("Cfg/tip", true);
        for (int i = 0; i < dataTable.rows.Count; i++)
        {
            LanguageInfo info = new LanguageInfo();
            int index = 0;
            info.id = dataTable.GetInt(i, index++, 0);
            for (int j = 0; j < (int)(LaunguageType.EN + 1); j++)
            {
                info.contents[j] = dataTable.GetString(i, index++, string.Empty);
            }
            _tipsInfos.Add(info);
        }
    }


    public void SetLanguage(LaunguageType type)
    {
        this._type = type;
    }

    /// <summary>
    /// Linear search where the first row with a matching id wins; an unknown id gives an empty
    /// string.
    /// </summary>
    public string GetText(int id)
    {
        for (int i = 0; i < this._infos.Count; i++)
        {
            if (_infos[i].id == id)
            {
                return _infos[i].contents[(int)_type];
            }
        }
        return string.Empty;
    }

    public string GetTipsText(int id)
    {
        for (int i = 0; i < this._tipsInfos.Count; i++)
        {
            if (_tipsInfos[i].id == id)
            {
                return _tipsInfos[i].contents[(int)_type];
            }
        }
        return string.Empty;
    }
}
