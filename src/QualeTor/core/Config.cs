/*
 * Holds the paths and settings that the rest of the program shares, all as static state. The
 * static constructor builds every path field from the application startup folder and the user's
 * documents folder, and seeds the default settings table. Its last step is
 * DataHandle.InitConfigData. GetPath resolves named locations from the registry, from those fields
 * or from values kept by DataHandle, and SetItemData fills a combo box from files under two of
 * them. GetValue reads a setting from an in-memory cache, then the DataHandle store, then the
 * defaults, and SaveValue writes to both cache and store.
 */
using System;
using System.Linq;
using System.Text;
using Fiddler;
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;


using System.Resources;
using System.Collections;

namespace QualeTor
{
    class Config
    {
        #region [公共属性]

        /// <summary>
        /// Fiddler主目录
        /// </summary>
        internal static string sRootKey;
        /// <summary>
        /// Fiddler64位主目录
        /// </summary>
        internal static string sRootKey_64;
        /// <summary>
        /// fiddler的目录
        /// </summary>
        internal static string sFiddler; 
        /// <summary>
        /// 用户的“我的文档”目录
        /// </summary>
        internal static string sUserPath; 
        /// <summary>
        /// 手工包配置项XML
        /// </summary>
        internal static string sSchemaFile; 
        /// <summary>
        /// 报告列设置的XML
        /// </summary>
        internal static string sReportFile; 
        /// <summary>
        /// 配置XML
        /// </summary>
        internal static string sConfigFile; 
        /// <summary>
        /// Willow.data.xml路径
        /// </summary>
        internal static string sDataFile; 
        /// <summary>
        /// 备份目录
        /// </summary>
        internal static string sBackupPath; 
        /// <summary>
        ///手工包生成目录下的格式化Formatter目录
        /// </summary>
        internal static string sFormatterPath;
        /// <summary>
        /// 任务列得Json数据存储文件
        /// </summary>
        internal static string sHolderFile;

        /// <summary>
        /// Default AutoResponder.xml location in the user's Fiddler2 documents folder; sUserPath
        /// already ends with a separator, so plain concatenation gives a valid path.
        /// </summary>
        internal static string sDefXmlPath; 
        internal static string sLocalUserName;
        /// <summary>
        /// Item collection cached by SetItemData(ObjectCollection); while it is non-null,
        /// SetItemData(ComboBox) copies from it instead of scanning folders.
        /// </summary>
        private static ComboBox.ObjectCollection m_ActionList;
        #region 配置信息

        /// <summary>
        /// Values cached by SaveValue; GetValue checks here before asking DataHandle.
        /// </summary>
        private static Hashtable keyHT;
        /// <summary>
        /// Fallback values keyed by ConfigKeyType names, filled in the static constructor;
        /// GetDefValue returns string.Empty for any key not present.
        /// </summary>
        private static Hashtable defKeyHT;
        /// <summary>
        /// Default naming templates and text encoding, used as the fallbacks for the MinName,
        /// FormatName and Encoder settings.
        /// </summary>
        private static string DEF_MINNAME = "{filename}.min.js";
        private static string DEF_FORMATNAME = "{filename}.format.js";
        private static string DEF_ENCODER = "utf-8";
        #endregion
        #endregion

        /// <summary>
        /// Runs once, before Config is first used. Application.StartupPath has no trailing
        /// separator, so one is appended to sFiddler, and the later paths are combined from it. A
        /// failure in GetPath("MyDocs") shows a message box during this initialization.
        /// </summary>
        static Config()
        {
            sRootKey = @"SOFTWARE\Microsoft\Fiddler2\";
            sRootKey_64 = @"SOFTWARE\Wow6432Node\Microsoft\Fiddler2\";
            sFiddler = Application.StartupPath + Path.DirectorySeparatorChar;
            // GetPath("MyDocs") reads no Config field, so it works here while most fields are
            // still unset.
            sUserPath = Path.Combine(GetPath("MyDocs"), "Fiddler2") + Path.DirectorySeparatorChar;
            sSchemaFile = Path.Combine(sFiddler, "Scripts", "Willow", "schema.xml");
            sReportFile = Path.Combine(sFiddler, "Scripts", "Willow", "report.xml");
            sConfigFile = Path.Combine(sFiddler, "Scripts", "Willow", "config.xml");
            sDataFile = Path.Combine(sFiddler, "Scripts", "Willow", "data.xml");
            sBackupPath = Path.Combine(sFiddler, "Scripts", "Willow", "Backup") + Path.DirectorySeparatorChar;
            sFormatterPath = Path.Combine(sFiddler, "Scripts", "Willow", "formatter") + Path.DirectorySeparatorChar;
            sHolderFile = Path.Combine(sFiddler, "Scripts", "Willow", "holder.json");
            sDefXmlPath = string.Format(@"{0}AutoResponder.xml", sUserPath);
            
            sLocalUserName = Environment.MachineName.ToLower();
            m_ActionList = null;

            // keyHT starts empty, so until SaveValue runs, GetValue answers every key from
            // DataHandle or the defaults.
            keyHT = new Hashtable();
            defKeyHT = new Hashtable();
            defKeyHT[ConfigKeyType.FormatName.ToString()] = DEF_FORMATNAME;
            defKeyHT[ConfigKeyType.MinName.ToString()] = DEF_MINNAME;
            defKeyHT[ConfigKeyType.Encoder.ToString()] = DEF_ENCODER;
            DataHandle.InitConfigData();
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        /// <param name="key">"Fiddler","MyDocs","ResponseTemplates","Responses"</param>
        /// <returns>路径</returns>
        internal static string GetPath(string key)
        {
            switch (key)
            {
                // Reads InstallPath from the 32-bit registry key first, then from the Wow6432Node
                // key. If neither has it, the user is told and "C:" is returned, with no trailing
                // separator. An unrecognized key falls through to string.Empty after the switch.
                case "Fiddler":
                    RegistryKey regfid = Registry.LocalMachine.OpenSubKey(sRootKey);
                    string infid = "C:";
                    if ((regfid != null) && (regfid.GetValue("InstallPath")!=null))
                    {
                        infid = (string)regfid.GetValue("InstallPath");
                        regfid.Close();
                    }
                    else
                    {
                        if (regfid != null) regfid.Close();
                        regfid = Registry.LocalMachine.OpenSubKey(sRootKey_64);
                        if ((regfid != null) && (regfid.GetValue("InstallPath") != null))
                        {
                            infid = (string)regfid.GetValue("InstallPath");
                            if (regfid != null) regfid.Close();
                        }
                        else
                        {
                            if (regfid != null) regfid.Close();
                            MessageBox.Show("Failed to retrieve path to your Fiddler folder.\nDefaulting to C:\\\n");
                        }
                    }
                    return infid;
                // If GetFolderPath throws, the error is shown and the result stays "C:".
                case "MyDocs": //Get user's "My Doucments" folder
                    string inmy = "C:";
                    try
                    { inmy = Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
                    catch (Exception e) { MessageBox.Show("Failed to retrieve path to your My Documents folder.\nThis generally means you have a relative environment variable.\nDefaulting to C:\\" + "\n\n" + e.Message); }
                    return inmy;
                // sFiddler and sUserPath end with a separator, so formatting yields a folder path
                // with no trailing separator.
                case "ResponseTemplates":
                    return String.Format(@"{0}ResponseTemplates", sFiddler);
                case "Responses":
                    return String.Format(@"{0}Responses", sUserPath);
                case "Data":
                    return Path.GetDirectoryName(sDataFile);
                case "AutoFiddlers_Machine":
                    // Uses the executable's folder rather than sFiddler; the result ends with a
                    // separator.
                    return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Scripts") + Path.DirectorySeparatorChar;
                // A stored value gets a trailing separator when it lacks one, e.g. \\srv\share
                // becomes \\srv\share\; an empty stored value is returned empty.
                case "NetPath":
                    string name=DataHandle.GetValueByName("NetPath");
                    if (name != string.Empty && !name.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        name=string.Format(@"{0}{1}", name, Path.DirectorySeparatorChar);
                    return name;
                case "TempPath":
                    // An empty stored value falls back to Willow\Temp under the user's Fiddler2
                    // folder, which already ends with a separator, so the following check only
                    // changes stored values.
                    string tname=DataHandle.GetValueByName("TempPath");
                    if (tname == string.Empty)
                        tname=Path.Combine(sUserPath, "Willow", "Temp") + Path.DirectorySeparatorChar;

                    if (tname != string.Empty && !tname.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        tname=string.Format(@"{0}{1}", tname, Path.DirectorySeparatorChar);
                    return tname;
            }
            return string.Empty;
        }

        /// <summary>
        /// Only the Data folder (Scripts\Willow under the startup folder) is ensured;
        /// CreateDirectory also makes missing parents. Errors are shown to the user and not
        /// rethrown.
        /// </summary>
        internal static void EnsureFoldersExist()
        {
            try
            {
                if (!Directory.Exists(Config.GetPath("Data")))
                    Directory.CreateDirectory(Config.GetPath("Data"));
            }
            catch (Exception eek)
            {
                MessageBox.Show(eek.ToString(), "Folder Creation Failed");
            }
        }

        /// <summary>
        /// 旁路手工操作的文件列表
        /// </summary>
        /// <param name="list"></param>
        public static void SetItemData(ComboBox.ObjectCollection list)
        {
            // Keeps the reference, not a copy, so later changes to that collection show up in
            // later SetItemData(ComboBox) calls.
            m_ActionList = list;
        }

        /// <summary>
        /// With a cached list, its items are copied in order and nothing else is added. Otherwise
        /// file names from ResponseTemplates and then Responses are added, skipping names that
        /// start with an underscore, and three fixed entries follow.
        /// </summary>
        public static void SetItemData(ComboBox cbo)
        {
            if (m_ActionList != null)
            {
                for (int i = 0; i < m_ActionList.Count; i++)
                {
                    cbo.Items.Add(m_ActionList[i]);
                }
                return;
            }
            #region Load Files and Folders
            // Any error while listing files is swallowed; names already added stay and the fixed
            // entries are still appended.
            try
            {
                if (Directory.Exists(GetPath("ResponseTemplates")))
                {
                    DirectoryInfo dinfo = new DirectoryInfo(GetPath("ResponseTemplates"));
                    foreach (FileInfo fi in dinfo.GetFiles())
                    {
                        if (!fi.Name.StartsWith("_"))
                        {
                            cbo.Items.Add(fi.Name);
                        }
                    }
                }

                if (Directory.Exists(GetPath("Responses")))
                {
                    DirectoryInfo dinfo = new DirectoryInfo(GetPath("Responses"));
                    foreach (FileInfo fi in dinfo.GetFiles())
                    {
                        if (!fi.Name.StartsWith("_"))
                        {
                            cbo.Items.Add(fi.Name);
                        }
                    }
                }
            }
            catch { }
            #endregion

            //Add some static options at the bottom
            cbo.Items.Add("[Ignore]  //Ignore rules on this match");
            cbo.Items.Add("Find a file...");
            cbo.Items.Add("Find a directory...");

            return;
        }

        public static object GetResourceByName(string name)
        {
            // A new ResourceManager is built on every call; GetObject returns null when no
            // resource has the given name.
            ResourceManager rm = new ResourceManager(typeof(QualeTor.Resource));
            if (rm != null)
                return rm.GetObject(name);
            return null;
        }

        /// <summary>
        /// Escapes the regex.
        /// </summary>
        /// <param name="sString">The s string.</param>
        /// <param name="bAddPrefixCaret">if set to <c>true</c> [b add prefix caret].</param>
        /// <param name="bAddSuffixDollarSign">if set to <c>true</c> [b add suffix dollar sign].</param>
        /// <returns></returns>
        public static string RegExEscape(string sString, bool bAddPrefixCaret, bool bAddSuffixDollarSign)
        {
            // Each listed metacharacter gets a backslash, and each '*' becomes ".*" so it matches
            // any run of characters; other characters, including ']' and '}', pass through.
            // Example: "a*b.c" with both flags gives "^a.*b\.c$".
            StringBuilder sb = new StringBuilder();

            if (bAddPrefixCaret)
                sb.Append('^');

            foreach (char c in sString)
            {
                switch (c)
                {
                    case ')':
                    case '(':
                    case '.':
                    case '#':
                    case '$':
                    case '+':
                    case '?':
                    case '[':
                    case '\\':
                    case '^':
                    case '{':
                    case '|':
                        sb.Append('\\');
                        break;
                    case '*':
                        sb.Append('.');
                        break;
                }
                sb.Append(c);
            }

            if (bAddSuffixDollarSign)
                sb.Append('$');

            return sb.ToString();
        }

        /// <summary>
        /// 获取指定的配置值
        /// </summary>
        /// <param name="key">配置Key,对应类ConfigKeyType的成员</param>
        /// <returns></returns>
        public static string GetValue(string key)
        {
            // Only the first source that has the key is used, so an empty cached value skips
            // DataHandle and goes straight to the default. Example: Encoder with nothing stored
            // gives "utf-8", and an unknown key gives string.Empty.
            string result;
            if (keyHT.Contains(key))
            {
                result = keyHT[key].ToString();
            }
            else
            {
                result = DataHandle.GetValueByName(key);
            }
            result = string.IsNullOrEmpty(result)?GetDefValue(key):result;

            return result;
        }
        public static string GetDefValue(string key)
        {
            string result;
            if (defKeyHT.Contains(key))
            {
                result = defKeyHT[key].ToString();
            }
            else
            {
                result = string.Empty;
            }
            return result;
        }
        public static void SaveValue(string key, string value)
        {
            // Writes the cache and the store together, so later GetValue calls for this key are
            // answered from keyHT without reading DataHandle.
            keyHT[key] = value;
            DataHandle.SetValueByName(key, value);
        }

    }
}
