/*
 * Applies rules to Fiddler sessions as they pass through. On a request, AutoTamperRequestBefore
 * applies the first matching host override, then every matching extension rule, then only the
 * first matching rule row; each hit goes through Hit, which colours the session and adds a row to
 * the report. Extension rules copy their flags onto the session, so a response header replacement
 * set there is read later by AutoTamperResponseBefore. On a response, that method applies the
 * header replacement and placeholder substitution, can format JavaScript, and then runs
 * Filter.DoFilter. The script engine is created lazily on first use and released by
 * OnBeforeUnload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Fiddler;

namespace QualeTor
{
    /// <summary>
    /// 会话处理：Host替换、扩展动作、自动响应
    /// </summary>
    class SessionControl
    {
        /// <summary>
        /// When false, both the request hook and the response hook return at once and leave the
        /// session untouched.
        /// </summary>
        private static bool m_IsEnabledWillow = true;
        /// <summary>
        /// When true, any response whose Content-Type contains "javascript" goes through
        /// MakeSessionPretty.
        /// </summary>
        private static bool m_IsAutoFormat = false;
        /// <summary>
        /// Created on the first formatting call, under m_ScriptLock. OnBeforeUnload sets it back to
        /// null, so the next call loads it again.
        /// </summary>
        private static ScriptEngine m_ScriptEngine = null;
        private static readonly object m_ScriptLock = new object();
        /// <summary>
        /// Matches actions like "*404" or "*200-SESSION_15". Group 1 is the status code, and the
        /// optional group 2 is the id of an earlier session whose response is reused. The pattern
        /// is anchored only at the start, so any trailing text is ignored.
        /// </summary>
        private static Regex m_StateAction = new Regex(@"^\*(\d{3})(?:-SESSION_(\d+))?");

        public static bool IsEnabledWillow
        {
            get { return m_IsEnabledWillow; }
            set { m_IsEnabledWillow = value; }
        }

        public static bool IsAutoFormat
        {
            get { return m_IsAutoFormat; }
            set { m_IsAutoFormat = value; }
        }

        internal static void InitSessionConfig()
        {
            // MergeFiles writes its merged files into TempPath, so this folder has to exist before
            // the first combo rule fires.
            string tempPath = Config.GetPath("TempPath");
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
        }

        internal static void OnBeforeUnload()
        {
            if (m_ScriptEngine != null)
            {
                m_ScriptEngine.ClearScript();
                m_ScriptEngine = null;
            }
        }

        #region Request

        internal static void AutoTamperRequestBefore(Session oSession)
        {
            if (!m_IsEnabledWillow)
                return;

            // A host entry may list several names separated by spaces. Each name must equal the
            // whole hostname, ignoring case, so "a.com b.com" matches "b.com" but not "x.b.com".
            // Only the first matching entry applies.
            foreach (HostData host in WillowData.HostList)
            {
                if (Array.IndexOf(host.Host.ToLower().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), oSession.hostname.ToLower()) != -1)
                {
                    oSession["x-overrideHost"] = string.Format("{0}:{1}", host.IP, oSession.port);
                    Hit(oSession, DataHandle.DRHostSession, "host", host.Host, host.IP);
                    break;
                }
            }

            foreach (ExRule exRule in WillowData.ExRuleList)
            {
                if (MatchEnd(oSession.fullUrl, exRule.Match) < 0)
                    continue;
                foreach (KeyValuePair<string, string> action in exRule.List)
                {
                    // Each pair becomes a session flag, and a later matching rule overwrites the
                    // same key. This is how x-replace-response-header reaches the response stage.
                    oSession[action.Key] = action.Value;
                }
                SetHeader(oSession.oRequest.headers, exRule.List.GetValueByKey("x-replace-request-header"));
                Hit(oSession, DataHandle.DRExtenSession, "exten", exRule.Match, exRule.List.ToString());
            }

            // The loop breaks after the first row whose Match hits, whether DoAction handled the
            // session or not, so later rows are never tried. A hit is reported only when DoAction
            // returns true.
            foreach (DataRow dr in WillowData.RuleRow)
            {
                string match = dr["Match"].ToString();
                int end = MatchEnd(oSession.fullUrl, match);
                if (end < 0)
                    continue;
                if (DoAction(oSession, dr, match, end))
                {
                    Hit(oSession, DataHandle.DRRuleSession, "rule", match, dr["Action"].ToString());
                }
                break;
            }
        }

        /// <summary>
        /// 按规则的Action响应，返回是否处理了会话
        /// </summary>
        private static bool DoAction(Session oSession, DataRow dr, string match, int end)
        {
            string action = dr["Action"].ToString().Trim();
            // An action starting with "[" leaves the session alone and counts as not handled.
            if (action.StartsWith("["))
                return false;

            if (action.StartsWith("*"))
            {
                Match m = m_StateAction.Match(action);
                if (!m.Success)
                    return false;
                int code = int.Parse(m.Groups[1].Value);
                // If no finished session has that id, only the status is set on the new empty
                // response.
                Session oldSession = m.Groups[2].Success ? FindSession(int.Parse(m.Groups[2].Value)) : null;
                oSession.utilCreateResponseAndBypassServer();
                if (oldSession != null)
                {
                    // The headers are cloned, so setting the status below does not change the old
                    // session's headers.
                    oSession.oResponse.headers = (HTTPResponseHeaders)oldSession.oResponse.headers.Clone();
                    oSession.responseBodyBytes = oldSession.responseBodyBytes;
                }
                oSession.oResponse.headers.SetStatus(code, HttpWorkerRequest.GetStatusDescription(code));
                return true;
            }

            if (!DataHandle.IsLocal)
            {
                // Colons are removed before the user path is prepended, so "C:\site" becomes the
                // user path followed by "C\site".
                action = UserData.GetUserPath() + action.Replace(":", "");
            }

            string url = oSession.fullUrl;
            int query = url.IndexOf('?');
            string willowData = dr["willowData"].ToString().Trim();
            // willowData holds one file per line. If it is empty and the match starts with
            // "combo", the file names come from the part of the URL after "??".
            if (willowData != string.Empty || match.StartsWith("combo", StringComparison.OrdinalIgnoreCase))
            {
                List<string> files = new List<string>(willowData.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
                int combo = url.IndexOf("??");
                if (files.Count == 0 && combo >= 0)
                {
                    foreach (string name in url.Substring(combo + 2).Split('?')[0].Split(','))
                    {
                        files.Add(Path.Combine(action, name.TrimStart('/')));
                    }
                }
                // If there is no "??" and no willowData, the list is empty and MergeFiles writes
                // an empty temp file with no extension.
                oSession["x-replywithfile"] = MergeFiles(oSession.id, files);
                return true;
            }

            if (Directory.Exists(action))
            {
                // The part of the URL after the match is mapped onto the directory. If the query
                // begins before the match ends, the match ended inside the query and nothing is
                // left over.
                string rest = (query >= 0 && query < end) ? string.Empty : url.Substring(end);
                rest = rest.Split('?')[0].TrimStart('/');
                if (rest == string.Empty)
                {
                    rest = Path.GetFileName(url.Split('?')[0]);
                }
                action = Path.Combine(action, rest.Replace('/', Path.DirectorySeparatorChar));
            }
            oSession["x-replywithfile"] = action;
            return true;
        }

        private static string MergeFiles(int id, List<string> files)
        {
            foreach (string file in files)
            {
                // The first missing file is returned unmerged, so the reply points at that missing
                // path.
                if (!File.Exists(file.Trim()))
                    return file.Trim();
            }
            // For session 42 whose first file is "a.js", the merged file is willow_42.js.
            // FileMode.Create overwrites any earlier file.
            string tempFile = Path.Combine(Config.GetPath("TempPath"), string.Format("willow_{0}{1}", id, files.Count > 0 ? Path.GetExtension(files[0].Trim()) : ""));
            using (FileStream fs = new FileStream(tempFile, FileMode.Create))
            {
                foreach (string file in files)
                {
                    byte[] data = File.ReadAllBytes(file.Trim());
                    fs.Write(data, 0, data.Length);
                    // A newline is written after every file, including the last one.
                    fs.WriteByte((byte)'\n');
                }
            }
            return tempFile;
        }

        private static Session FindSession(int id)
        {
            // This is a linear scan over every session in the UI. A session with the right id but
            // no response yet is skipped.
            foreach (Session s in FiddlerApplication.UI.GetAllSessions())
            {
                if (s.id == id && s.bHasResponse)
                    return s;
            }
            return null;
        }

        /// <summary>
        /// 与Fiddler的AutoResponder相同的匹配：REGEX:、EXACT:、忽略大小写的子串；返回匹配结束的位置，不匹配为-1
        /// </summary>
        private static int MatchEnd(string url, string match)
        {
            if (match.StartsWith("combo", StringComparison.OrdinalIgnoreCase))
            {
                // The "combo" prefix and its colons are removed first, so "combo:REGEX:..." is
                // then handled as a regex.
                match = match.Substring(5).TrimStart(':');
            }
            if (match.StartsWith("REGEX:", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    Match m = Regex.Match(url, match.Substring(6));
                    // Returns where the first regex match ends. Unlike the plain substring case,
                    // regex matching is case-sensitive.
                    return m.Success ? m.Index + m.Length : -1;
                }
                catch (ArgumentException ex)
                {
                    FiddlerApplication.Log.LogString(string.Format("Willow: bad regex {0}: {1}", match, ex.Message));
                    return -1;
                }
            }
            if (match.StartsWith("EXACT:", StringComparison.OrdinalIgnoreCase))
            {
                // EXACT compares the whole URL, case-sensitively, and on success returns its full
                // length.
                return url == match.Substring(6) ? url.Length : -1;
            }
            // An empty match is rejected here because IndexOf would otherwise find it at 0 in
            // every URL.
            if (match == string.Empty)
                return -1;
            int index = url.IndexOf(match, StringComparison.OrdinalIgnoreCase);
            return index < 0 ? -1 : index + match.Length;
        }

        private static void SetHeader(HTTPHeaders headers, string header)
        {
            int index = header.IndexOf(':');
            // Requiring index > 0 rules out a header with an empty name. "X-Test: 1" sets X-Test
            // to "1", replacing any existing value.
            if (index > 0)
            {
                headers[header.Substring(0, index).Trim()] = header.Substring(index + 1).Trim();
            }
        }

        private static void Hit(Session oSession, DataRow drShow, string type, string match, string action)
        {
            // drShow may be null, in which case only the report row is added. An empty colour cell
            // leaves the session's current colour unchanged.
            if (drShow != null)
            {
                if (drShow["Color"].ToString() != string.Empty)
                    oSession["ui-color"] = drShow["Color"].ToString();
                if (drShow["BackColor"].ToString() != string.Empty)
                    oSession["ui-backcolor"] = drShow["BackColor"].ToString();
            }
            Report.AddRow(oSession, type, match, action);
        }

        #endregion

        #region Response

        internal static void AutoTamperResponseBefore(Session oSession)
        {
            if (!m_IsEnabledWillow)
                return;

            // This flag comes from an extension rule matched during the request stage.
            string header = oSession["x-replace-response-header"];
            if (header != null)
            {
                SetHeader(oSession.oResponse.headers, header);
            }

            // Placeholders are substituted only in sessions carrying x-repliedwithfile.
            if (oSession["x-repliedwithfile"] != null && WillowData.holders != null && WillowData.holders.Count > 0)
            {
                string body = oSession.GetResponseBodyAsString();
                string result = body;
                foreach (HolderCell holder in WillowData.holders)
                {
                    // Empty names are skipped because string.Replace rejects an empty search
                    // string.
                    if (!string.IsNullOrEmpty(holder.Name))
                        result = result.Replace(holder.Name, holder.Value);
                }
                // The body is rewritten only if a placeholder actually changed it.
                if (result != body)
                {
                    oSession.utilSetResponseBody(result);
                }
            }

            if (m_IsAutoFormat && IsTheTypeResponse(oSession, "javascript"))
            {
                MakeSessionPretty(oSession);
            }

            // The filter runs last, so it sees the final headers and body.
            Filter.DoFilter(oSession);
        }

        /// <summary>
        /// 格式化响应中的JavaScript
        /// </summary>
        internal static bool MakeSessionPretty(Session oSession)
        {
            // The lock covers only creating the engine. The DoMethod call below runs outside it.
            lock (m_ScriptLock)
            {
                if (m_ScriptEngine == null)
                {
                    m_ScriptEngine = new ScriptEngine();
                    m_ScriptEngine.LoadJS();
                }
            }
            // The body is decoded first so the formatter gets plain text rather than compressed
            // bytes.
            oSession.utilDecodeResponse();
            string result;
            // On failure or a null result, the method returns false and the body stays as it was.
            if (!m_ScriptEngine.DoMethod(oSession.id, "Format", new object[] { oSession.GetResponseBodyAsString() }, out result) || result == null)
                return false;

            oSession.utilSetResponseBody(result);
            string file = oSession["x-repliedwithfile"];
            if (file != null)
            {
                if (!Directory.Exists(Config.sFormatterPath))
                    Directory.CreateDirectory(Config.sFormatterPath);
                // With the template "{filename}.fmt.js" and the file "a.js", the output name is
                // "a.fmt.js".
                string name = Config.GetValue(ConfigKeyType.FormatName.ToString()).Replace("{filename}", Path.GetFileNameWithoutExtension(file));
                File.WriteAllText(Path.Combine(Config.sFormatterPath, name), result, Encoding.GetEncoding(Config.GetValue(ConfigKeyType.Encoder.ToString())));
            }
            return true;
        }

        /// <summary>
        /// 保存响应到目录，并在临时项目中添加指向文件的规则
        /// </summary>
        internal static void SaveSession(Session oSession, string folder)
        {
            oSession.utilDecodeResponse();
            // The query is dropped, and a trailing slash gets index.html. For example,
            // "/docs/?x=1" is saved as docs\index.html inside the folder.
            string path = oSession.PathAndQuery.Split('?')[0];
            if (path.EndsWith("/"))
                path += "index.html";
            string file = Path.Combine(folder, path.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, oSession.responseBodyBytes);

            // Change events are switched off while the row is added, then restored to whatever
            // they were before.
            bool evtEnabled = KeyControl.NeedChangedEvent;
            KeyControl.NeedChangedEvent = false;
            DataTable rule = DataHandle.DataDS.Tables["ResponseRule"];
            DataRow dr = rule.NewRow();
            dr["Project_Id"] = TempProject.Project["Project_Id"];
            dr["Enabled"] = true;
            // The full URL becomes a plain substring match that points at the saved file.
            dr["Match"] = oSession.fullUrl;
            dr["Action"] = file;
            rule.Rows.Add(dr);
            KeyControl.NeedChangedEvent = evtEnabled;
        }

        #endregion

        #region Session Test

        internal static bool IsTheStateResponse(Session oSession, string state)
        {
            // state is a regex fragment that must match the whole code, so "30[12]|404" matches
            // 301, 302 and 404.
            return Regex.IsMatch(oSession.responseCode.ToString(), string.Format("^(?:{0})$", state));
        }

        internal static bool IsTheTypeResponse(Session oSession, string type)
        {
            return oSession.oResponse["Content-Type"].IndexOf(type, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        internal static bool IsHeaderInRequest(Session oSession, string text)
        {
            // The search runs over the serialized header text, so both header names and values can
            // match.
            return oSession.oRequest.headers.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        internal static bool IsHeaderInResponse(Session oSession, string text)
        {
            return oSession.oResponse.headers.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion
    }
}
