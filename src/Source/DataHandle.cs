/*
 * Loads, caches and saves the proxy's rule data and its UI config as two XML-backed DataSets that
 * share one schema file, and keeps the grid views and the static rule and filter state in step
 * with them. Changing CurUserName leads to LoadXml, which calls RefreshData when the user differs
 * or nothing is loaded yet. RefreshData rebuilds the data DataSet, wires the table events, loads
 * config once, and fills the session colours, add-rule lookups and holders. SaveXml backs up the
 * old data file, stamps and writes the data, then writes the config. GridControl and ProjectGrid
 * must be set before RefreshData runs, because it binds and refreshes them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fiddler;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using System.IO;
using QualeTor;
using Newtonsoft.Json;

namespace QualeTor
{
    class DataHandle
    {
        /// <summary>
        /// Rule data (projects, response rules, host overrides, extensions). It is replaced by a
        /// new instance on each RefreshData, so code holding an old reference will not see later
        /// loads.
        /// </summary>
        static DataSet m_ds = null;
        public static DataSet DataDS
        {
            get { return m_ds; }
        }
        /// <summary>
        /// Config data (match colours, filter, add rules, name/value pairs). It is read from
        /// Config.sConfigFile, separately from the rule data.
        /// </summary>
        static DataSet m_configDS = null;
        public static DataSet ConfigDS
        {
            get { return m_configDS; }
            set {
                if (m_configDS == value)
                    return;
                m_configDS = value; 
            }
        }

        static GridControl m_GridControl = null;
        public static GridControl GridControl
        {
            get { return m_GridControl; }
            set { m_GridControl = value; }
        }

        static ProjectGrid m_projectGrid = null;
        public static ProjectGrid ProjectGrid
        {
            get { return m_projectGrid; }
            set {
                m_projectGrid = value; }
        }

        private static string m_defUserName = string.Empty;
        /// <summary>
        /// m_defUserName is declared first, so it is already initialised when these two fields copy
        /// it; both users start as the default user.
        /// </summary>
        static string m_curUserName = DataHandle.DefUserName;
        static string m_preUserName = DataHandle.DefUserName;
        public static string DefUserName
        {
            get { return m_defUserName; }
        }
        public static string CurUserName
        {
            get
            {
                return m_curUserName;
            }
            set
            {
                // The previous name is recorded before LoadXml runs, so RefreshData can tell a
                // real user switch apart from a reload. Setting the same name again leaves pre
                // equal to cur, and LoadXml returns the cached set.
                m_preUserName = m_curUserName;
                m_curUserName = value;
                LoadXml();
            }
        }
        public static string PreUserName
        {
            get { return m_preUserName; }
        }

        static bool m_IsLocal = true;
        public static bool IsLocal
        {
            get { return m_IsLocal; }
            set { m_IsLocal = value; }
        }

        internal static DataSet LoadXml()
        {
            // Rebuilds only when the user has changed or no data has been loaded yet; otherwise
            // the cached DataSet is returned unchanged.
            if (m_curUserName == m_preUserName && m_ds!=null)
                return m_ds;
            return RefreshData();
        }

        internal static void RefreshView()
        {
            m_projectGrid.RefreshData();
        }

        internal static DataSet RefreshData()
        {
            string sSchemaFile = Config.sSchemaFile;
            string sDataFile = Config.sDataFile;
            
            // Leaving the default user saves its data before anything is replaced. Setting pre to
            // cur afterwards means a later LoadXml for the same user hits the cache.
            if (m_preUserName == DefUserName)
            {
                SaveXml();
                m_preUserName = m_curUserName;
            }

            // The default user reads Config.sDataFile; any other user reads data.xml under that
            // user's data path.
            if (m_curUserName != DefUserName)
                sDataFile = string.Format("{0}data.xml", UserData.GetUserDataPath());


            if (!File.Exists(sSchemaFile))
            {
                YUExceptionHandler.HandlerErr(new Exception(string.Format("数据架构文件{0}不存在，无法启用Willow", sSchemaFile)));
            }

            try
            {
                m_ds = new DataSet();
                m_ds.DataSetName = "FiddlerDS";
                // The schema is loaded first, so the later IgnoreSchema read fills the typed
                // tables and skips any schema the data file carries.
                m_ds.ReadXml(Config.sSchemaFile, XmlReadMode.ReadSchema);
                if (!File.Exists(sDataFile))
                {
                    YUExceptionHandler.HandlerErr(new Exception(string.Format("可能是您第一次使用Willow，所以数据文件{0}不存在。\n系统会自动生成初始文件", sDataFile)));
                }
                else
                {
                    m_ds.ReadXml(sDataFile, XmlReadMode.IgnoreSchema);
                  
                }

                // Handlers are attached to each new DataSet's tables. Project rows only refresh
                // the grid and open the project editor, while child tables also enable their
                // parent project.
                m_ds.Tables["Project"].RowChanged += new DataRowChangeEventHandler(ProjectData_RowChanged);
                m_ds.Tables["Project"].RowDeleted += new DataRowChangeEventHandler(ProjectData_RowChanged);
                m_ds.Tables["ResponseRule"].RowChanged += new DataRowChangeEventHandler(Data_RowChanged);
                m_ds.Tables["ResponseRule"].RowDeleted += new DataRowChangeEventHandler(Data_RowDeleted);
                m_ds.Tables["OverrideHost"].RowChanged += new DataRowChangeEventHandler(Data_RowChanged);
                m_ds.Tables["OverrideHost"].RowDeleted += new DataRowChangeEventHandler(Data_RowDeleted);
                m_ds.Tables["Extension"].RowChanged += new DataRowChangeEventHandler(Data_RowChanged);
                m_ds.Tables["Extension"].RowDeleted += new DataRowChangeEventHandler(Data_RowDeleted);
                // Config has to be loaded before InitSessionData and InitAddRuleData below, which
                // read m_configDS.
                InitConfigData();
                GridControl.DataSource = m_ds;

                Report.InitDataSet();
                UserData.InitPath();
                
                SessionControl.InitSessionConfig();
                InitSessionData();
                InitAddRuleData();
                // Load holders
                InitHolders();
                m_projectGrid.RefreshData();
                return m_ds;
            }
            catch (Exception e)
            {
                // On failure the caller gets null, while m_ds keeps the new DataSet, which may be
                // only partly filled.
                YUExceptionHandler.HandlerErr(e);
                return null;
            }
        }

        /// <summary>
        /// Replaces WillowData.holders with the JSON list of HolderCell in the holder file. A
        /// missing file leaves the current holders untouched.
        /// </summary>
        private static void InitHolders()
        {
            if (!System.IO.File.Exists(Config.sHolderFile))
            {
                return;
            }

            using(FileStream fs = new FileStream(Config.sHolderFile, FileMode.Open))
            {   
                using(StreamReader sr = new StreamReader(fs))
                {   
                    WillowData.holders = JsonConvert.DeserializeObject<List<HolderCell>>(sr.ReadToEnd());
                }
            }
        }

        static bool configLoaded = false;
        /// <summary>
        /// The configLoaded flag makes config load once per process, so later user switches reuse
        /// the same config set. Loading uses the same schema file as the rule data.
        /// </summary>
        internal static void InitConfigData()
        {
            if (configLoaded)
                return;

            string sConfigFile = Config.sConfigFile;

            m_configDS = new DataSet();
            m_configDS.DataSetName = "FiddlerDS";
            m_configDS.ReadXml(Config.sSchemaFile, XmlReadMode.ReadSchema);
            if (!File.Exists(sConfigFile))
            {
                YUExceptionHandler.HandlerErr(new Exception(string.Format("可能是您第一次使用Willow，所以配置文件{0}不存在。\n系统会自动生成初始文件", sConfigFile)));
            }
            else
            {
                m_configDS.ReadXml(sConfigFile, XmlReadMode.IgnoreSchema);
                // Filter settings are restored into the static Filter only when a config file
                // exists; otherwise Filter keeps its current values.
                loadFilter();
            }
            
            configLoaded = true;
        }


        /// <summary>
        /// Unlike Data_RowChanged, this handler does not check SuspendRowChangedEvent, so the grid
        /// refreshes on every project row change. An added row opens the project editor only when
        /// NeedChangedEvent is set.
        /// </summary>
        static internal void ProjectData_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            m_projectGrid.RefreshData();
            DataRow dr = e.Row;
            if (e.Action == DataRowAction.Add && KeyControl.NeedChangedEvent)
            {
                EditProject eDlg = new EditProject(dr);
                eDlg.ShowDialog();
            }
        }

        static internal void Data_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (KeyControl.SuspendRowChangedEvent)
                return;
            DataRow dr = e.Row;
            // An enabled rule, host or extension row turns on the project it belongs to. The new
            // value on the Project row raises ProjectData_RowChanged, which refreshes the grid as
            // well.
            if (Convert.ToBoolean(dr["Enabled"]) == true)
            {
                int projectId = Convert.ToInt32(dr["Project_Id"]);
                DataRow prdr = m_ds.Tables["Project"].Select("Project_Id = " + projectId)[0];
                prdr["Enabled"] = true;
            }
            m_projectGrid.RefreshData();
            string table = dr.Table.TableName;
            // The editor dialog is chosen by comparing the table name with the LevelRelationType
            // name, so the table names must match those enum names exactly.
            if (e.Action == DataRowAction.Add && KeyControl.NeedChangedEvent)
            {
                if (table == LevelRelationType.OverrideHost.ToString())
                {
                    EditHost hdlg = new EditHost(dr);
                    hdlg.ShowDialog();
                }
                else if (table == LevelRelationType.ResponseRule.ToString())
                {
                    EditRule eRdlg = new EditRule(dr);
                    eRdlg.ShowDialog();
                }
                else if (table == LevelRelationType.Extension.ToString())
                {
                    EditExten eExtenDlg = new EditExten(dr);
                    eExtenDlg.ShowDialog();
                }
            }
            
        }
        static internal void Data_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            m_projectGrid.RefreshData();
        }

        internal static void SaveXmlIfLocal()
        {
            if (IsLocal)
                SaveXml();
        }
        /// <summary>
        /// Does nothing when no data is loaded. Errors are reported through YUExceptionHandler and
        /// not rethrown, so callers cannot tell whether the save worked.
        /// </summary>
        internal static void SaveXml()
        {
            if (m_ds == null)
                return;
            try
            {
                // The file on disk is copied before it is overwritten, so the backup holds the
                // last saved state.
                BackupData();
                DataRow drPro = m_ds.Tables["dsProject"].Rows[0];
                // Row 0 of dsProject must exist. It gets a round-trip XML timestamp and the
                // running assembly version.
                drPro["LastSave"] = XmlConvert.ToString(System.DateTime.Now, XmlDateTimeSerializationMode.RoundtripKind);
                drPro["FiddlerVersion"] = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                m_ds.WriteXml(Config.sDataFile, XmlWriteMode.IgnoreSchema);
                SaveConfigData();
            }
            catch (Exception e)
            {
                YUExceptionHandler.HandlerErr(e);
            }
            
        }

        internal static void SaveConfigData()
        {
            // Color1 and BackColor1 are runtime Color columns added by InitSessionData. They are
            // removed so that only the colour names in Color and BackColor reach the file, and the
            // runtime columns come back only when InitSessionData runs again.
            DataTable dt =m_configDS.Tables["MatchShow"];
            if (dt.Columns.Contains("Color1"))
                dt.Columns.Remove("Color1");
            if (dt.Columns.Contains("BackColor1"))
                dt.Columns.Remove("BackColor1");

            saveFilter();
            m_configDS.WriteXml(Config.sConfigFile, XmlWriteMode.IgnoreSchema);
        }

        /// <summary>
        /// Makes sure the Filter table has a row and copies the static Filter into row 0. A new
        /// table gets string columns, so the enum values are stored as their integer codes.
        /// </summary>
        internal static void saveFilter()
        {
            DataRow dr;
            if (m_configDS.Tables["Filter"] == null)
            {
                DataTable dt = new DataTable("Filter");
                m_configDS.Tables.Add(dt);
                dt.Columns.Add("Enable");
                dt.Columns.Add("Url");
                dt.Columns.Add("Response");
                dt.Columns.Add("Request");
                dt.Columns.Add("Content");
                dt.Columns.Add("Type");
                dt.Columns.Add("State");
                dt.Columns.Add("Show");
                dt.Columns.Add("Match");
                dt.Columns.Add("And");
                dr = dt.NewRow();
                dt.Rows.Add(dr);
            }
            else if (m_configDS.Tables["Filter"].Rows.Count == 0)
            {
                dr = m_configDS.Tables["Filter"].NewRow();
                m_configDS.Tables["Filter"].Rows.Add(dr);
            }
            else
            {
                dr = m_configDS.Tables["Filter"].Rows[0];
            }


            dr["Enable"] = Filter.Enable;
            dr["Url"] = Filter.Url;
            dr["Response"] = Filter.Response;
            dr["Request"] = Filter.Request;
            dr["Content"] = Filter.Content;
            dr["Type"] = Filter.Type;
            dr["State"] = Filter.State;
            dr["Show"] = (int)Filter.Show;
            dr["Match"] = (int)Filter.Match;
            dr["And"] = (int)Filter.And;
        }

        /// <summary>
        /// Reverses saveFilter: reads row 0 and turns the stored integers back into the FilterShow,
        /// FilterMatch and FilterAnd enums. A missing or empty table leaves Filter unchanged.
        /// </summary>
        internal static void loadFilter()
        {
            if (m_configDS.Tables["Filter"] == null || m_configDS.Tables["Filter"].Rows.Count == 0)
                return;
            DataRow dr = m_configDS.Tables["Filter"].Rows[0];
            Filter.Enable = System.Convert.ToBoolean(dr["Enable"]);
            Filter.Url = dr["Url"].ToString();
            Filter.Response = dr["Response"].ToString();
            Filter.Request = dr["Request"].ToString();
            Filter.Content = dr["Content"].ToString();
            Filter.Type = dr["Type"].ToString();
            Filter.State = dr["State"].ToString();
            Filter.Show = (FilterShow)(System.Convert.ToInt32(dr["Show"]));
            Filter.Match = (FilterMatch)(System.Convert.ToInt32(dr["Match"]));
            Filter.And = (FilterAnd)(System.Convert.ToInt32(dr["And"]));
            
        }

        /// <summary>
        /// Keeps numbered copies data_0 to data_19 in the backup folder. The current file goes into
        /// the first free slot, and from slot 9 on, the slots after it are cleared. If slot 11 is
        /// the first free one, data goes to 11, i becomes 12, and slots 12 to 19 are deleted. If
        /// slot 3 is free, data goes to 3 and nothing is deleted.
        /// </summary>
        internal static void BackupData()
        {
            string filePath = Config.sBackupPath;
            bool flag = false;
            if (!File.Exists(Config.sDataFile))
                return;
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            for (int i = 0; i < 20; i++)
            {
                if (!File.Exists(string.Format("{0}data_{1}.xml", filePath, i)))
                {
                    File.Copy(Config.sDataFile, string.Format("{0}data_{1}.xml", filePath, i), true);
                    flag = true;
                    i++;
                    if (i >= 10)
                    {
                        for (; i < 20; i++)
                            File.Delete(string.Format("{0}data_{1}.xml", filePath, i));
                    }
                    return;
                }
            }
            // Reached only when all 20 slots exist: slots 0 to 9 are deleted and the copy goes to
            // slot 0, so the next backup fills slot 1.
            if (!flag)
            {
                for (int i = 0; i < 10; i++)
                    File.Delete(string.Format("{0}data_{1}.xml", filePath, i));
                File.Copy(Config.sDataFile, string.Format("{0}data_{1}.xml", filePath, 0), true);
            }
        }

        /// <summary>
        /// Cached selections from the AddRule table. Rows with Type '*' appear in both arrays, and
        /// edits to the table are not seen until InitAddRuleData runs again.
        /// </summary>
        static DataRow[] m_drAddURL = null;
        static DataRow[] m_drAddFile = null;
        internal static void InitAddRuleData()
        {
            DataTable dt = m_configDS.Tables["AddRule"];
            if (dt != null)
            {
                m_drAddFile = dt.Select("Type = 'file' or Type = '*'");
                m_drAddURL = dt.Select("Type = 'url' or Type = '*'");
            }
        }
        /// <summary>
        /// Maps between a URL and a local path using the first matching AddRule row; null means no
        /// row matched or no rules are loaded. A FileType of '*' matches any name, or else the name
        /// must end with '.' plus FileType.
        /// </summary>
        internal static RuleData GetAddRuleData(AddRuleType type, string sMatch)
        {
            DataRow[] dr = null;
            DataRow drSub = null;
            RuleData rule = new RuleData();
            string result = "";
            if (type == AddRuleType.URL)
            {
                dr = m_drAddURL;
                if (dr == null)
                    return null;
                for (int i = 0; i < dr.Length; i++)
                {
                    drSub = dr[i];
                    // URL direction, with URL "static/", Path "C:\web\" and FileType "js": for
                    // "x/static/js/a.js" the text from "static/" onward becomes "C:\web\js/a.js",
                    // and '/' turns into the platform separator, giving "C:\web\js\a.js" on
                    // Windows. The result is set as the rule's Action.
                    if (sMatch.IndexOf(drSub["URL"].ToString()) != -1)
                    {
                        if (drSub["FileType"].ToString() == "*" || sMatch.EndsWith(string.Format(".{0}", drSub["FileType"])))
                        {
                            result = sMatch.Substring(sMatch.IndexOf(drSub["URL"].ToString())).Replace(drSub["URL"].ToString(), drSub["Path"].ToString()).Replace('/', Path.DirectorySeparatorChar);
                            rule.Action = result;
                            return rule;
                        }
                    }
                }
            }
            else
            {
                dr = m_drAddFile;
                if (dr == null)
                    return null;
                for (int i = 0; i < dr.Length; i++)
                {
                    drSub = dr[i];
                    // File direction, with the same row: "C:\web\js\a.js" starts with Path, the
                    // Path part is replaced by "static/", and separators become '/', giving
                    // "static/js/a.js". The result is set as the rule's Match.
                    if (sMatch.StartsWith(drSub["Path"].ToString()))
                    {
                        if (drSub["FileType"].ToString() == "*" || sMatch.EndsWith(string.Format(".{0}", drSub["FileType"])))
                        {
                            result = sMatch.Replace(drSub["Path"].ToString(), drSub["URL"].ToString()).Replace(Path.DirectorySeparatorChar, '/');
                            rule.Match = result;
                            return rule;
                        }
                    }
                }
            }
            
            return null;
            
        }
        /// <summary>
        /// Gathers the enabled rows of every enabled project and passes them to
        /// WillowData.InitData. With no enabled project, all three arrays stay null.
        /// </summary>
        internal static void GetCheckedData()
        {
            DataSet ds = DataHandle.DataDS;
            DataRow[] drType = ds.Tables["Project"].Select("Enabled = True");
            DataRow[] drRule = null;
            DataRow[] drHost = null;
            DataRow[] drExten = null;
            string sFilter = "";
            string sAnd = "";
            for (int i = 0; i < drType.Length; i++)
            {
                // For projects 1 and 2 this builds " Project_Id = 1 Or Project_Id = 2 ", which
                // becomes "Enabled = True And( Project_Id = 1 Or Project_Id = 2 )". Rules and
                // hosts are sorted by Order; extensions keep table order.
                sFilter += string.Format("{1} Project_Id = {0} ", drType[i]["Project_Id"], sAnd);
                sAnd = "Or";
            }
            if (sFilter.Length > 0)
            {
                sFilter = string.Format("Enabled = True And({0})", sFilter);
                drRule = ds.Tables["ResponseRule"].Select(sFilter, "Order ASC");
                drHost = ds.Tables["OverrideHost"].Select(sFilter, "Order ASC");
                drExten = ds.Tables["Extension"].Select(sFilter);
            }
            WillowData.InitData(drRule, drHost, drExten);
        }



        /// <summary>
        /// These rows are taken from the MatchShow config table, one each for host, rule and
        /// extension matches. The session views read them for colours.
        /// </summary>
        static DataRow m_drHostSession = null;
        public static DataRow DRHostSession { get { return m_drHostSession; } set { m_drHostSession = value; } }
        static DataRow m_drRuleSession = null;
        public static DataRow DRRuleSession { get { return m_drRuleSession; } set { m_drRuleSession = value; } }
        static DataRow m_drExtenSession = null;
        public static DataRow DRExtenSession { get { return m_drExtenSession; } set { m_drExtenSession = value; } }

        internal static void InitSessionData()
        {
            DataTable dt = m_configDS.Tables["MatchShow"];
            DataRow[] dr = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                dr = dt.Select("Type = 'host'");
                if (dr.Length > 0)
                    m_drHostSession = dr[0];
                dr = dt.Select("Type = 'rule'");
                if (dr.Length > 0)
                    m_drRuleSession = dr[0];
                dr = dt.Select("Type = 'exten'");
                if (dr.Length > 0)
                    m_drExtenSession = dr[0];
            }
            // Any missing type gets a new row with a default background colour name, so each of
            // the three fields points to a row in the table afterwards.
            DataRow drSub;
            if (m_drHostSession == null)
            {
                drSub = dt.NewRow();
                drSub["Type"] = "host";
                drSub["BackColor"] = "LightGreen";
                m_drHostSession = drSub;
                dt.Rows.Add(drSub);
            }
            if (m_drRuleSession == null)
            {
                drSub = dt.NewRow();
                drSub["Type"] = "rule";
                drSub["BackColor"] = "PaleTurquoise";
                m_drRuleSession = drSub;
                dt.Rows.Add(drSub);
            }
            if (m_drExtenSession == null)
            {
                drSub = dt.NewRow();
                drSub["Type"] = "exten";
                drSub["BackColor"] = "Cyan";
                m_drExtenSession = drSub;
                dt.Rows.Add(drSub);
            }
            // Adds Color-typed copies of the colour-name columns. Color.FromName gives a colour
            // for each stored name, so the names stay the stored form. The Contains check keeps
            // the columns from being added twice.
            if (!dt.Columns.Contains("Color1"))
            {
                DataColumn dc = new DataColumn();
                dc.DataType= Color.Teal.GetType();
                dc.Caption = "Color1";
                dc.ColumnName = "Color1";
                dt.Columns.Add(dc);
                dc = new DataColumn();
                dc.DataType = Color.Teal.GetType();
                dc.Caption = "BackColor1";
                dc.ColumnName = "BackColor1";
                dt.Columns.Add(dc);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["Color1"] = Color.FromName(dt.Rows[i]["Color"].ToString());
                    dt.Rows[i]["BackColor1"] = Color.FromName(dt.Rows[i]["BackColor"].ToString());
                }
            }
        }

        internal static string GetValueByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;
            DataTable dt = m_configDS.Tables["Other"];
            if (dt != null)
            {
                // Single quotes are doubled so the name stays inside the Select literal; for
                // example "it's" becomes Name = 'it''s'. An empty name, a missing table or no
                // match returns an empty string.
                DataRow[] drs = dt.Select(string.Format("Name = '{0}'", name.Replace("'", "''")));
                if (drs != null && drs.Length > 0)
                {
                    return drs[0]["Value"].ToString();
                }
            }


            return string.Empty;
        }

        /// <summary>
        /// Creates the Other table if needed, then updates the first row with that name or adds a
        /// new one. It returns true only when an existing row was updated, and false both for an
        /// empty name and for a newly added row.
        /// </summary>
        internal static bool SetValueByName(string name, string value)
        {
            if (name == null || name == "")
                return false;
            DataTable dt = ConfigDS.Tables["Other"];
            if (dt == null)
            {
                dt = new DataTable("Other");
                dt.Columns.Add("Name");
                dt.Columns.Add("Value");
                ConfigDS.Tables.Add(dt);
            }
            DataRow[] drs = dt.Select(string.Format("Name = '{0}'", name.Replace("'", "''")));
            if (drs != null && drs.Length > 0)
            {
                drs[0]["Value"] = value;
                return true;
            }

            DataRow dr = dt.NewRow();
            dr["Name"] = name;
            dr["Value"] = value;
            dt.Rows.Add(dr);
            return false;
        }
    }
}
