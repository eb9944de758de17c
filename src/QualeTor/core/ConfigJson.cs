/*
 * Three string-to-string maps named Rule, Host and Exten; the constructor leaves all three null.
 */
using System.Collections.Generic;

namespace QualeTor.core
{
    public class ConfigJson
    {
        public Dictionary<string, string> Rule;
        public Dictionary<string, string> Host;
        public Dictionary<string, string> Exten;
        public ConfigJson()
        {
        }
    }
}
