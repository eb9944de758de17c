/*
 * Holds one set of static filter settings and applies them to Fiddler sessions. DoFilter turns
 * each non-empty setting into one or more match results, inverts them when Match is NOMATCH, and
 * joins them with AND or OR. On a match it either hides the session or paints it red. The settings
 * are shared process-wide; callers set them through the properties and clear them with Reset,
 * which leaves Enable as it was.
 */
using System;
using System.Collections.Generic;
using Fiddler;

namespace QualeTor
{
    class Filter
    {
        public static bool Enable
        {
            get { return m_enable; }
            set { m_enable = value; }
        }
        public static string Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public static string State
        {
            get { return m_state; }
            // Each 'x' becomes a one-digit pattern, so "4xx" is stored as "4\d{1}\d{1}" for
            // SessionControl.IsTheStateResponse.
            set { m_state = value.Replace("x", "\\d{1}"); }
        }
        public static string Request
        {
            get { return m_request; }
            set { m_request = value; }
        }
        public static string Response
        {
            get { return m_response; }
            set { m_response = value; }
        }
        public static string Url
        {
            get { return m_url; }
            set { m_url = value; }
        }
        public static string Content
        {
            get { return m_content; }
            set { m_content = value; }
        }
        public static FilterShow Show
        {
            get { return m_show; }
            set { m_show = value; }
        }
        public static FilterMatch Match
        {
            get { return m_match; }
            set { m_match = value; }
        }
        public static FilterAnd And
        {
            get { return m_and; }
            set { m_and = value; }
        }

        public static void DoFilter(Session oSession)
        {
            if (!m_enable)//如果关闭了过滤则返回
                return;

            bool match = false;
            // With NOMATCH each condition's result is flipped before combining, so a session
            // passes when it lacks the configured trait.
            bool def = m_match == FilterMatch.NOMATCH;//不匹配在这里转为true
            List<bool> result = new List<bool>();

            if (m_type != string.Empty)
            {
                // Both the type and the state check write their result to Fiddler's log.
                match = SessionControl.IsTheTypeResponse(oSession, m_type);
                FiddlerApplication.Log.LogString("show :" + match.ToString());
                result.Add(def ? !match : match);
            }

            if (m_state != string.Empty)
            {
                match = SessionControl.IsTheStateResponse(oSession, m_state);
                FiddlerApplication.Log.LogString("show :" + match.ToString());
                result.Add(def ? !match : match);
            }

            if (m_url != string.Empty)
            {
                StringComparison strCmp = StringComparison.OrdinalIgnoreCase;
                // Each space-separated fragment adds its own result, matched case-insensitively
                // anywhere in fullUrl. For example, "api img" adds two entries, so under AND both
                // must appear.
                string[] urls = m_url.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string url in urls)
                {
                    match = oSession.fullUrl.IndexOf(url, strCmp) > -1;
                    result.Add(def ? !match : match);
                }
            }

            if (m_request != string.Empty)
            {
                match = SessionControl.IsHeaderInRequest(oSession, m_request);
                result.Add(def ? !match : match);
            }

            if (m_response != string.Empty)
            {
                match = SessionControl.IsHeaderInResponse(oSession, m_response);
                result.Add(def ? !match : match);
            }

            if (result.Count == 0)//一切条件都没有
                return;

            // Combining starts from the first result; e.g. results [true, false] give false under
            // AND and true under OR.
            match = result[0];

            if (m_and == FilterAnd.AND)
            {
                for (int i = 1; i < result.Count; i++)
                    match &= result[i];
            }
            else
            {
                for (int i = 1; i < result.Count; i++)
                    match |= result[i];
            }

            if (!match)//不匹配
                return;

            // Only HIDE and HIGHLIGHT change the session; any other FilterShow value leaves it as
            // is.
            switch (m_show)
            {
                case FilterShow.HIDE:
                    oSession.oFlags["ui-hide"] = true.ToString();
                    break;
                case FilterShow.HIGHLIGHT:
                    oSession.oFlags["ui-backcolor"] = "red";
                    break;
            }
        }

        /// <summary>
        /// Restores the same values as the field initializers, except that Enable is not touched.
        /// </summary>
        public static void Reset()
        {
            m_and = FilterAnd.AND;
            m_match = FilterMatch.MATCH;
            m_show = FilterShow.HIDE;
            m_url = string.Empty;
            m_type = string.Empty;
            m_response = string.Empty;
            m_request = string.Empty;
            m_state = string.Empty;
            m_content = string.Empty;
        }

        /// <summary>
        /// Filtering is off until Enable is set.
        /// </summary>
        private static bool m_enable = false;
        private static string m_type = string.Empty;
        private static string m_state = string.Empty;
        private static string m_request = string.Empty;
        private static string m_response = string.Empty;
        private static string m_url = string.Empty;
        private static string m_content = string.Empty;
        private static FilterShow m_show = FilterShow.HIDE;
        private static FilterMatch m_match = FilterMatch.MATCH;
        private static FilterAnd m_and = FilterAnd.AND;
        private static List<Session> m_all = new List<Session>();
    }
}
