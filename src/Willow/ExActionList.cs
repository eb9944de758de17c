/*
 * Dictionary of extension actions that converts to and from text of the form key:value;key:value.
 * Parse builds it from that text, ToString writes it back, and GetValueByKey reads a key and gives
 * an empty string when the key is missing.
 */
using System;
using System.Collections.Generic;

namespace QualeTor
{
    /// <summary>
    /// 扩展动作：key:value;key:value
    /// </summary>
    public class ExActionList : Dictionary<string, string>
    {
        public static ExActionList Parse(string text)
        {
            ExActionList list = new ExActionList();
            foreach (string item in text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int index = item.IndexOf(':');
                // Items with no colon, or with a colon first, are skipped. Only the first colon
                // splits, so "a:b:c" gives key a and value b:c. A repeated key keeps its last
                // value.
                if (index > 0)
                {
                    list[item.Substring(0, index).Trim()] = item.Substring(index + 1).Trim();
                }
            }
            return list;
        }

        public string GetValueByKey(string key)
        {
            string value;
            return TryGetValue(key, out value) ? value : string.Empty;
        }

        public override string ToString()
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, string> item in this)
            {
                items.Add(string.Format("{0}:{1}", item.Key, item.Value));
            }
            // An empty list gives an empty string.
            return string.Join(";", items.ToArray());
        }
    }
}
