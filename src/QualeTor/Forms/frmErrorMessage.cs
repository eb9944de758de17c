/*
 * Error dialog: LoadData puts the exception message in the label and its full ToString text, with
 * type and stack trace, in the details box.
 */
using System;
using System.Windows.Forms;

namespace QualeTor
{
    /// <summary>
    /// 错误信息：消息和详细内容
    /// </summary>
    public partial class frmErrorMessage : Form
    {
        public frmErrorMessage()
        {
            InitializeComponent();
        }

        public void LoadData(Exception ex)
        {
            lblMessage.Text = ex.Message;
            txtDetails.Text = ex.ToString();
        }
    }
}
