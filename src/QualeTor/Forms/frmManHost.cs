/*
 * Bulk editor for all OverrideHost rows of one project, shown as text with one "IP name name" line
 * per row in Order. On OK every existing row of the project is deleted, and a new enabled row is
 * added for each nonblank line that does not start with #. KeyControl.NeedChangedEvent is switched
 * off for the rebuild and then set back to its earlier value, even if an exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace QualeTor
{
    /// <summary>
    /// 主机管理：项目的全部Host，一行一个"IP 主机名 主机名"
    /// </summary>
    public partial class frmManHost : Form
    {
        private int m_projectId;

        public frmManHost(DataRow dr)
        {
            InitializeComponent();
            m_projectId = Convert.ToInt32(dr["Project_Id"]);
            DataRow[] hosts = DataHandle.DataDS.Tables["OverrideHost"].Select("Project_Id = " + m_projectId, "Order ASC");
            List<string> lines = new List<string>();
            foreach (DataRow host in hosts)
            {
                lines.Add(string.Format("{0} {1}", host["IP"], host["Name"]));
            }
            txtHosts.Lines = lines.ToArray();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DataTable table = DataHandle.DataDS.Tables["OverrideHost"];
            bool evtEnabled = KeyControl.NeedChangedEvent;
            KeyControl.NeedChangedEvent = false;
            try
            {
                // The old rows' Enabled flags are not kept: every line comes back as an enabled
                // row.
                foreach (DataRow host in table.Select("Project_Id = " + m_projectId))
                {
                    host.Delete();
                }
                foreach (string line in txtHosts.Lines)
                {
                    string text = line.Trim();
                    if (text == string.Empty || text.StartsWith("#"))
                        continue;
                    // Spaces and tabs both separate items, and runs of them count as one
                    // separator.
                    string[] items = text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    DataRow host = table.NewRow();
                    host["Project_Id"] = m_projectId;
                    host["IP"] = items[0];
                    host["Name"] = string.Join(" ", items, 1, items.Length - 1);
                    host["Enabled"] = true;
                    table.Rows.Add(host);
                }
            }
            finally
            {
                KeyControl.NeedChangedEvent = evtEnabled;
            }
        }
    }
}
