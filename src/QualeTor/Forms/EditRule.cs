/*
 * Edits a response rule row: Match, Action and the multi-line willowData text. The Action combo
 * box gets its items from Config.SetItemData, and two of those items, FIND_FILE and
 * FIND_DIRECTORY, open a file or folder picker instead of being used as text. m_lastAction
 * remembers the last ordinary text so that a cancelled picker puts it back.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace QualeTor
{
    /// <summary>
    /// 编辑响应规则：Match、Action、合并文件列表(willowData)
    /// </summary>
    public partial class EditRule : Form
    {
        private const string FIND_FILE = "Find a file...";
        private const string FIND_DIRECTORY = "Find a directory...";
        private DataRow m_dr;
        private string m_lastAction = string.Empty;

        public EditRule(DataRow dr)
        {
            InitializeComponent();
            m_dr = dr;
            Config.SetItemData(cboAction);
            txtMatch.Text = dr["Match"].ToString();
            cboAction.Text = dr["Action"].ToString();
            // Both CRLF and LF line breaks split the text; btnOK_Click joins the lines again with
            // Environment.NewLine.
            txtWillowData.Lines = dr["willowData"].ToString().Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        private void cboAction_TextChanged(object sender, EventArgs e)
        {
            // Picker items are never recorded, so m_lastAction still holds the text shown before
            // one of them was chosen.
            if (cboAction.Text != FIND_FILE && cboAction.Text != FIND_DIRECTORY)
            {
                m_lastAction = cboAction.Text;
            }
        }

        private void cboAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            string item = cboAction.SelectedItem as string;
            string text = m_lastAction;
            if (item == FIND_FILE)
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    if (ofd.ShowDialog(this) == DialogResult.OK)
                        text = ofd.FileName;
                }
            }
            else if (item == FIND_DIRECTORY)
            {
                using (FolderBrowserDialog fbd = new FolderBrowserDialog())
                {
                    if (fbd.ShowDialog(this) == DialogResult.OK)
                        text = fbd.SelectedPath;
                }
            }
            else
            {
                // Ordinary items are left as selected.
                return;
            }
            // Clearing the selection first lets Text replace the picker item with the chosen path,
            // or with m_lastAction when the dialog was cancelled.
            cboAction.SelectedIndex = -1;
            cboAction.Text = text;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_dr["Match"] = txtMatch.Text;
            m_dr["Action"] = cboAction.Text;
            m_dr["willowData"] = string.Join(Environment.NewLine, txtWillowData.Lines);
        }
    }
}
