/*
 * Holds a static snapshot of the active rules: raw rule rows, host rows wrapped as HostData, and
 * extension rows parsed into ExRule. InitData replaces all three at once and turns null input into
 * empty collections. Export, local copying and the tab icon all read this snapshot.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace QualeTor
{
    public class WillowData
    {
        public static List<HolderCell> holders { get; set; }

        public static DataRow[] RuleRow
        {
            get { return m_RuleRow; }
        }

        internal static List<HostData> HostList
        {
            get { return m_HostList; }
        }

        internal static ExRule[] ExRuleList
        {
            get { return m_ExRuleList; }
        }

        /// <summary>
        /// A null or empty extension array gives an empty ExRule array; each other row's Action
        /// text is parsed by ExActionList.Parse.
        /// </summary>
        public static void InitData(DataRow[] ruleList, DataRow[] hostList, DataRow[] extenRow)
        {
            if (ruleList == null)
            {
                ruleList = new DataRow[0];
            }
            if (hostList == null)
            {
                hostList = new DataRow[0];
            }
            m_RuleRow = ruleList;

            m_HostList = new List<HostData>();
            for (int i = 0; i < hostList.Length; i++)
            {
                m_HostList.Add(new HostData(hostList[i]));
            }

            if (extenRow == null || extenRow.Length == 0)
            {
                m_ExRuleList = new ExRule[0];
            }
            else
            {
                m_ExRuleList = new ExRule[extenRow.Length];
                ExRule exr;
                for (int i = 0; i < extenRow.Length; i++)
                {
                    exr = new ExRule();
                    exr.Match = extenRow[i]["Match"].ToString();
                    exr.List = ExActionList.Parse(extenRow[i]["Action"].ToString());
                    m_ExRuleList[i] = exr;
                }
            }
        }

        public static bool IsEmptyChecked()
        {
            // True only when all three collections are empty.
            if (m_RuleRow.Length == 0 && m_HostList.Count == 0 && m_ExRuleList.Length==0)
                return true;
            return false;
        }

        /// <summary>
        /// Start out empty, so IsEmptyChecked and export work before InitData has ever run.
        /// </summary>
        private static DataRow[] m_RuleRow = new DataRow[0];
        private static List<HostData> m_HostList = new List<HostData>();
        private static ExRule[] m_ExRuleList = new ExRule[0];
    }
}
