/*
 * Static actions behind the Willow menus: the settings dialog, the updater launch, the about box,
 * a local-mode guard, project export and import, and copying the project to a per-user data
 * folder. Export reads the active rules, hosts and extension rules from WillowData, copies the
 * files that rules point to into a temporary folder, writes a ConfigJson as package.json and zips
 * the folder into a .wpkg. In confOnly mode it writes just the JSON to the given path.
 * ImportProject goes the other way: it unpacks a package or reads a .wcnf file, then adds a new
 * project and its rule, host and extension rows into DataHandle.DataDS. Copy and GetFilesSize are
 * recursive directory helpers shared by these actions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Data;
using System.Diagnostics;
using Newtonsoft.Json;
using QualeTor.Helper;
using QualeTor.core;

namespace QualeTor
{
    class WillowAction
    {
        /// <summary>
        /// 打开配置界面
        /// </summary>
        public static void ShowConfig()
        {
            // Modal, so the call returns only after the settings dialog closes.
            EditConfig oFORM = new EditConfig();
            oFORM.ShowDialog();
        }

        /// <summary>
        /// AutoUpdater
        /// </summary>
        public static void UpdateWillow()
        {
            // Starts the updater and exits the application; if the exe is missing, nothing
            // happens.
            string oUFN = Path.Combine(Application.StartupPath, "Scripts", "Willow", "WillowAutoUpdater.exe");
            if (File.Exists(oUFN))
            {
                Process.Start(oUFN);
                Application.Exit();
            }
        }

        /// <summary>
        /// 关于泥垢
        /// </summary>
        public static void ShowAbout()
        {

            XtraMessageBox.Show("Willow 1.4.5\n主创：张三(zhangsan) 李四\nauthor@example.com\nCopyright © Example Team 2008-2014", "About Willow", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns true in local mode; otherwise tells the user in a message box and returns false,
        /// so the caller gets false only after the user has been informed.
        /// </summary>
        public static bool CheckLocalMode()
        {
            if (DataHandle.IsLocal)
                return true;

            XtraMessageBox.Show("您现在是联网模式，无法进行相关操作。\n如果需要操作，请切换到本地模式。", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);

            return false;
        }

        /// <summary>
        /// Adds up the length of every file under path, recursing into each subdirectory; for
        /// example a folder with a 100-byte file and a subfolder holding a 50-byte file gives 150.
        /// GetFileSystemInfos throws if path does not exist.
        /// </summary>
        public static long GetFilesSize(string path)
        {
            DirectoryInfo di = new DirectoryInfo(path);

            long size =0;

            foreach (FileSystemInfo fsi in di.GetFileSystemInfos())
            {
                if (fsi is FileInfo)
                {
                    size +=((FileInfo)fsi).Length;
                }
                else
                {
                    size+=GetFilesSize(fsi.FullName);
                }
            }
            return size;
        }

        public static void ExportProject(string path, bool confOnly)
        {
            try
            {
                // Persists the current data before the rule, host and extension lists are read.
                DataHandle.SaveXml();
                string temp = "";
                if (!confOnly)
                {
                    // A trailing separator is needed because the temp path is built by plain
                    // string concatenation.
                    if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        path += Path.DirectorySeparatorChar;
                    temp = path + "willow_export_temp" + Path.DirectorySeparatorChar;
                    // A leftover temp folder from an earlier export is removed so its files cannot
                    // end up in the new package.
                    if (Directory.Exists(temp))
                    {
                        Directory.Delete(temp, true);
                    }
                    Directory.CreateDirectory(temp);
                }
                //文件复制
                string action = "";
                DataRow[] ruleList = WillowData.RuleRow;

                ConfigJson cfg = new ConfigJson();

                cfg.Rule = new Dictionary<string, string>(ruleList.Length);
                string key;
                for (int i = 0; i < ruleList.Length; i++)
                {
                    action = ruleList[i]["Action"].ToString();
                    // Removing colons turns an absolute action path into a relative one, so
                    // C:\site\a.js becomes C\site\a.js and lands at
                    // ...\willow_export_temp\C\site\a.js.
                    key = action.Replace(":", "");
                    string match = ruleList[i]["Match"].ToString();

                    string des = string.Format("{0}{1}", temp, key);

                    // Actions starting with "[" or "*", and every rule in confOnly mode, are
                    // recorded under their colon-stripped key without copying anything.
                    if (action.StartsWith("[") || action.StartsWith("*")||confOnly)
                    {
                        // Match is the dictionary key, so when several rules share a match only
                        // the last one is kept.
                        cfg.Rule[match] = key;

                        continue;
                    }
                    else if (File.Exists(action))
                    {
                        string dirPath = des.Substring(0, des.LastIndexOf(Path.DirectorySeparatorChar));
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }
                        File.Copy(action, des, true);
                        cfg.Rule[match] = key;
                    }
                    else if (Directory.Exists(action))
                    {
                        Copy(action, des, true);
                        cfg.Rule[match] = key;
                    }
                }
                //Host
                var list = WillowData.HostList;
                cfg.Host = new Dictionary<string, string>();
                string hIP;
                for (int i = 0; i < list.Count; i++)
                {
                    hIP = list[i].IP;
                    while (cfg.Host.ContainsKey(hIP))
                    {
                        hIP += "_";
                    }
                    cfg.Host[hIP] = list[i].Host;
                }
                
                //Exten 
                var exList = WillowData.ExRuleList;
                cfg.Exten = new Dictionary<string, string>();
                for (int i = 0; i < exList.Length; i++)
                {
                    // Extension rules are keyed by Match, so a later duplicate overwrites an
                    // earlier one; the action list is stored through its ToString form.
                    cfg.Exten[exList[i].Match] = exList[i].List.ToString();
                }
                
                JsonSerializer sz=new JsonSerializer();
                // Null members of the config are left out of the JSON instead of being written as
                // null.
                sz.NullValueHandling = NullValueHandling.Ignore;
                string cfgPath;
                if (confOnly)
                {
                    cfgPath = path;
                }
                else
                {
                    cfgPath = string.Format("{0}package.json", temp);
                }
                using (StreamWriter f = new StreamWriter(cfgPath, false, Encoding.UTF8))
                {
                    using (JsonTextWriter jw = new JsonTextWriter(f))
                    {
                        // Indented with one tab per nesting level.
                        jw.Formatting = Formatting.Indented;
                        jw.Indentation = 1;
                        jw.IndentChar = '\t';
                        sz.Serialize(jw, cfg);
                    }
                }
                if (confOnly)
                {
                    MessageBox.Show("Export finished!");
                }
                else
                {
                    // An empty answer gives a name of year-month-day without zero padding.
                    string pkgName = InputBox.ShowInputBox("Enter package name:");
                    if (pkgName == string.Empty)
                    {
                        DateTime now = DateTime.Now;
                        pkgName = string.Format("{0}-{1}-{2}", now.Year, now.Month, now.Day);
                    }
                    // An existing package with the same name is deleted before zipping, the temp
                    // folder is removed after zipping, and Explorer then opens the output folder.
                    pkgName = path + pkgName + ".wpkg";
                    if (File.Exists(pkgName))
                    {
                        File.Delete(pkgName);
                    }
                    ZipHelper.ZipFileDirectory(temp, pkgName);
                    Directory.Delete(temp, true);
                    Process.Start("explorer.exe", path);
                }
            }
            catch (Exception ex)
            {
                // Any failure along the way, including file copy and zip errors, is reported here
                // and the method returns normally.
                YUExceptionHandler.HandlerErr(ex);
            }
        }

        public static void ImportProject(string pkg)
        {
            // Stops with a message box when the package path does not exist.
            if (!File.Exists(pkg))
            {
                MessageBox.Show("Can't find package!");
                return;
            }
            bool confOnly=false;
            // A .wcnf file is read directly as the config JSON; any other file is treated as a zip
            // package.
            if (pkg.EndsWith(".wcnf"))
            {
                confOnly = true;
            }
            string pkgName = Path.GetFileNameWithoutExtension(pkg);
            //file
            string localPath = Path.GetDirectoryName(pkg);
            // The package is extracted into a folder beside it named after the file, so
            // D:\pk\site.wpkg goes to D:\pk\site\; an existing folder of that name is deleted
            // first.
            localPath = Path.Combine(localPath, pkgName) + Path.DirectorySeparatorChar;
            string confFile;
            if (!confOnly)
            {
                if (Directory.Exists(localPath))
                {
                    Directory.Delete(localPath, true);
                }
                try
                {
                    ZipHelper.UnZip(pkg, localPath, "", false);
                }
                catch (Exception)
                {
                    MessageBox.Show("Package is broken!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                confFile = localPath + "package.json";
                // A package missing package.json after extraction is rejected before any data is
                // touched.
                if (!Directory.Exists(localPath) || !File.Exists(confFile))
                {
                    MessageBox.Show("Can't read the package!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else
            {
                confFile = pkg;
            }
            // Change events are switched off during the bulk insert, and the previous value is
            // restored in finally whether or not the import succeeds.
            bool evtEnabled = KeyControl.NeedChangedEvent;
            DataRow drProj = null;
            try
            {
                KeyControl.NeedChangedEvent = false;
                DataSet ds = DataHandle.DataDS;
                //new project
                DataTable project = ds.Tables["Project"];
                drProj = project.NewRow();
                project.Rows.Add(drProj);
                // The new project is linked to the first dsProject row, so that table must contain
                // at least one row.
                drProj["dsProject_Id"] = ds.Tables["dsProject"].Rows[0]["dsProject_Id"];
                drProj["Enabled"] = true;
                drProj["Name"] = pkgName;
                // Read after the row is added, then used as the Project_Id of every rule, host and
                // extension row created below.
                object dsProId = drProj["Project_Id"];

                using (StreamReader confReader = new StreamReader(confFile))
                {
                    string cfgStr = confReader.ReadToEnd();
                    ConfigJson cfg = JsonConvert.DeserializeObject<ConfigJson>(cfgStr);
                    //Rule
                    DataTable rule = ds.Tables["ResponseRule"];
                    DataRow drRule;
                    foreach (KeyValuePair<string, string> item in cfg.Rule)
                    {
                        drRule = rule.NewRow();
                        drRule["Project_Id"] = dsProId;
                        drRule["Enabled"] = true;
                        drRule["Match"] = item.Key;
                        // Uses the same prefix rule as export: file-based actions get the
                        // extraction folder prepended to become absolute again, while "[" and "*"
                        // actions and all confOnly values are stored as written.
                        if (item.Value.StartsWith("[") || item.Value.StartsWith("*") || confOnly)
                        {
                            drRule["Action"] = item.Value;
                        }
                        else
                        {
                            drRule["Action"] = localPath + item.Value;
                        }
                        rule.Rows.Add(drRule);
                    }
                    //Host
                    DataTable host = ds.Tables["OverrideHost"];
                    string hostIP;
                    DataRow drHost;
                    foreach (KeyValuePair<string, string> item in cfg.Host)
                    {
                        hostIP = item.Key;
                        // Removes every underscore, undoing the suffixes export added to keep
                        // duplicate IPs apart.
                        hostIP = hostIP.Replace("_", "");
                        drHost = host.NewRow();
                        drHost["Project_Id"] = dsProId;
                        drHost["Enabled"] = true;
                        drHost["IP"] = hostIP;
                        drHost["Name"] = item.Value;
                        host.Rows.Add(drHost);
                    }
                    //Extension
                    DataTable exten = ds.Tables["Extension"];
                    DataRow drEx;
                    foreach (KeyValuePair<string, string> item in cfg.Exten)
                    {
                        drEx = exten.NewRow();
                        drEx["Project_Id"] = dsProId;
                        drEx["Enabled"] = true;
                        drEx["Match"] = item.Key;
                        drEx["Action"] = item.Value;
                        exten.Rows.Add(drEx);
                    }

                }
                // Refreshes the grid view so the new rows appear.
                KeyControl.GridControl.MainView.RefreshData();
            }
            catch (Exception ex)
            {
                // On failure the new project row is deleted if it is still attached, then the
                // error is reported.
                if (drProj != null && drProj.RowState != DataRowState.Detached)
                    drProj.Delete();
                YUExceptionHandler.HandlerErr(ex);
            }
            finally
            {
                KeyControl.NeedChangedEvent = evtEnabled;
            }
        }


        /// <summary>
        /// 拷贝本地项目到数据目录
        /// </summary>
        public static bool CopyLocalToNet()
        {
            //生成xml
            try
            {
                // Copies each rule's file or folder into the user path, with the action's
                // colon-stripped path appended, then copies the data file there as data.xml. Any
                // exception is reported and the method returns false; it returns true only when
                // everything finished.
                DataHandle.SaveXml();
                //文件复制
                DataRow[] ruleList = WillowData.RuleRow;
                string action = "";
                string netPath = UserData.GetUserPath();

                if (!Directory.Exists(netPath))
                {
                    Directory.CreateDirectory(netPath);
                }
                // Reports and returns false when the folder still does not exist after the attempt
                // to create it.
                if (!Directory.Exists(netPath))
                {
                    YUExceptionHandler.HandlerErr(new Exception(string.Format("共享路径({0})不存在", netPath)));
                    return false;
                }

                for (int i = 0; i < ruleList.Length; i++)
                {
                    action = ruleList[i]["Action"].ToString();
                    string des = string.Format("{0}{1}", netPath, action.Replace(":", ""));
                    // If des has no separator, LastIndexOf returns -1 and Substring throws; the
                    // outer catch then reports the error and returns false.
                    string dirPath = des.Substring(0, des.LastIndexOf(Path.DirectorySeparatorChar));

                    if (File.Exists(action))
                    {
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }
                        File.Copy(action, des, true);
                    }
                    else if (Directory.Exists(action))
                    {
                        long size = GetFilesSize(action);
                        // 10485760 bytes is 10 * 1024 * 1024; larger folders are reported and
                        // skipped, and the loop goes on with the next rule.
                        if (size <= 10485760)
                        {
                            Copy(action, des, true);
                        }
                        else
                        {
                            YUExceptionHandler.HandlerErr(new Exception(string.Format("文件夹{0}：中文件大于10M，此文件夹复制失败。",action)));
                        }
                    }
                }
                //数据复制
                string netDataPath = UserData.GetUserDataPath();
                if (!Directory.Exists(netDataPath))
                {
                    Directory.CreateDirectory(netDataPath);
                }
                // Overwrites any data.xml already present in the user data folder.
                File.Copy(Config.sDataFile, Path.Combine(netDataPath, "data.xml"), true);
            }
            catch (Exception ex)
            {
                YUExceptionHandler.HandlerErr(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the whole user folder recursively and returns true on success; a folder that
        /// does not exist is reported and counts as failure.
        /// </summary>
        internal static bool ClearNetData()
        {
            string netPath = UserData.GetUserPath();
            if (Directory.Exists(netPath))
            {
                try
                {
                    Directory.Delete(netPath, true);
                    return true;//直接清掉
                }
                catch (Exception ex)
                {
                    YUExceptionHandler.HandlerErr(ex);

                    return false;
                }
            }
            else
            {
                YUExceptionHandler.HandlerErr(new Exception(string.Format("共享路径({0})不存在", netPath)));
                return false;
            }
        }

                /// <summary>
        /// 遍历拷贝文件夹
        /// </summary>
        /// <param name="sourceDirName"></param>
        /// <param name="destDirName"></param>
        /// <param name="overwrite"></param>
        internal static void Copy(string sourceDirName, string destDirName, bool overwrite)
        {
            // Both paths get a trailing separator because file and subfolder paths are built by
            // concatenation.
            if (!sourceDirName.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                sourceDirName = string.Format("{0}{1}", sourceDirName, Path.DirectorySeparatorChar);
            }
            if (!destDirName.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                destDirName = string.Format("{0}{1}", destDirName, Path.DirectorySeparatorChar);
            }

            if (Directory.Exists(sourceDirName))
            {

                DirectoryInfo directoryInfo = new DirectoryInfo(sourceDirName);
                // Removing "Hidden" from the attribute text changes its length only when the flag
                // is set, so a hidden directory and everything under it is skipped; for example
                // "Hidden, Directory" shrinks while "Directory" does not.
                string attri = directoryInfo.Attributes.ToString().Replace("Hidden", "");//遇到.svn等隐藏文件夹则跳过
                if (directoryInfo.Attributes.ToString().Length != attri.Length)
                {
                    return;
                }
                if (!Directory.Exists(destDirName))
                {
                    Directory.CreateDirectory(destDirName);
                }
                //拷贝文件
                foreach (string sourcefilepath in Directory.GetFiles(sourceDirName))
                {
                    // With overwrite false, File.Copy throws when the target file already exists.
                    File.Copy(sourcefilepath, destDirName + Path.GetFileName(sourcefilepath), overwrite);
                }
                //拷贝子目录

                foreach (string subSourceDirName in Directory.GetDirectories(sourceDirName))
                {
                    // The subfolder's own name, taken after its last separator, is appended to the
                    // destination, and the same rules apply recursively.
                    Copy(subSourceDirName, destDirName + subSourceDirName.Substring((subSourceDirName.LastIndexOf(Path.DirectorySeparatorChar) + 1)), overwrite);
                }

            }

        }

        internal static void EnabledWillow()
        {
            // Flips the global switch; RefreshIcon reads this flag to pick the tab icon.
            SessionControl.IsEnabledWillow = !SessionControl.IsEnabledWillow;
        }
    }
}
