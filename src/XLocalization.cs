using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Texts in Application.systemLanguage, from the table Resources/&lt;language&gt; (entries
/// &lt;text key="..."&gt;translation&lt;/text&gt;). A language without a table, or a key the table
/// lacks, gives the key back.
/// </summary>
public static class XLocalization
{
    private static SystemLanguage m_language;
    private static Dictionary<string, string> m_table;

    public static string Get(string key)
    {
        if (m_table == null || m_language != Application.systemLanguage)
        {
            m_language = Application.systemLanguage;
            m_table = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>(m_language.ToString());
            if (asset != null)
            {
                foreach (XElement text in XDocument.Parse(asset.text).Root.Elements())
                {
                    m_table[(string)text.Attribute("key")] = text.Value;
                }
            }
        }
        string value;
        return m_table.TryGetValue(key, out value) ? value : key;
    }
}
