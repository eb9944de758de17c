/*
 * Shows a project row's Name and, on OK, writes the edited text back to that same DataRow
 * unchanged.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace QualeTor
{
    /// <summary>
    /// 编辑项目名称
    /// </summary>
    public partial class EditProject : Form
    {
        private DataRow m_dr;

        public EditProject(DataRow dr)
        {
            InitializeComponent();
            m_dr = dr;
            txtName.Text = dr["Name"].ToString();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_dr["Name"] = txtName.Text;
        }
    }
}
