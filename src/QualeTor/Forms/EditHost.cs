/*
 * Shows a host row's IP and Name and, on OK, writes both text boxes back to that same DataRow
 * exactly as typed, with no trimming or checks.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace QualeTor
{
    /// <summary>
    /// 编辑Host：IP和主机名（空格分隔）
    /// </summary>
    public partial class EditHost : Form
    {
        private DataRow m_dr;

        public EditHost(DataRow dr)
        {
            InitializeComponent();
            m_dr = dr;
            txtIP.Text = dr["IP"].ToString();
            txtName.Text = dr["Name"].ToString();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_dr["IP"] = txtIP.Text;
            m_dr["Name"] = txtName.Text;
        }
    }
}
