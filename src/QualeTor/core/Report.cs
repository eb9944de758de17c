/*
 * Collects hit rows in a static table whose columns come from the schema in Config.sReportFile.
 * AddRow does nothing until InitDataSet has run. AddRow and GetReport lock the table, so rows
 * added from several threads and copies taken for display do not interleave.
 */
using System;
using System.Data;
using Fiddler;

namespace QualeTor
{
    /// <summary>
    /// 命中报告，列由report.xml定义
    /// </summary>
    class Report
    {
        private static DataTable m_Table = null;

        internal static void InitDataSet()
        {
            DataSet ds = new DataSet();
            ds.ReadXmlSchema(Config.sReportFile);
            m_Table = ds.Tables[0];
        }

        internal static void AddRow(Session oSession, string type, string match, string action)
        {
            if (m_Table == null)
                return;
            lock (m_Table)
            {
                // Values go in by position (time, session id, type, full URL, match, action), so
                // the schema's first table must list its columns in that order.
                m_Table.Rows.Add(DateTime.Now, oSession.id, type, oSession.fullUrl, match, action);
            }
        }

        internal static DataTable GetReport()
        {
            if (m_Table == null)
                return new DataTable();
            lock (m_Table)
            {
                return m_Table.Copy();
            }
        }
    }
}
