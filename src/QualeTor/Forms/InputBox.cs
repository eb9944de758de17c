/*
 * Modal prompt: ShowInputBox sets the label, shows the dialog and returns the typed text when the
 * result is OK, and an empty string otherwise, so an empty entry and a cancel look the same to the
 * caller.
 */
using System;
using System.Windows.Forms;

namespace QualeTor
{
    /// <summary>
    /// 输入框：确定返回输入内容，取消返回空串
    /// </summary>
    public partial class InputBox : Form
    {
        public InputBox()
        {
            InitializeComponent();
        }

        public static string ShowInputBox(string prompt)
        {
            using (InputBox box = new InputBox())
            {
                box.lblPrompt.Text = prompt;
                if (box.ShowDialog() == DialogResult.OK)
                {
                    return box.txtInput.Text;
                }
                return string.Empty;
            }
        }
    }
}
