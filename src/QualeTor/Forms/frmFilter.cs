/*
 * Edits the static Filter settings. LoadData copies each Filter field into a control,
 * btnReset_Click restores the defaults through Filter.Reset and reloads them, and btnOK_Click
 * copies every control back into Filter and then saves the config data set.
 */
using System;
using System.Windows.Forms;

namespace QualeTor
{
    /// <summary>
    /// 会话过滤：隐藏或高亮符合条件的会话
    /// </summary>
    public partial class frmFilter : Form
    {
        public frmFilter()
        {
            InitializeComponent();
            LoadData();
        }

        private void LoadData()
        {
            chkEnable.Checked = Filter.Enable;
            txtUrl.Text = Filter.Url;
            txtType.Text = Filter.Type;
            // Each \d{1} is shown as x; for example a stored state of 3\d{1}\d{1} shows as 3xx,
            // and btnOK_Click assigns the box text to Filter.State unchanged.
            txtState.Text = Filter.State.Replace("\\d{1}", "x");
            txtRequest.Text = Filter.Request;
            txtResponse.Text = Filter.Response;
            txtContent.Text = Filter.Content;
            rdoHide.Checked = Filter.Show == FilterShow.HIDE;
            rdoHighlight.Checked = Filter.Show == FilterShow.HIGHLIGHT;
            rdoMatch.Checked = Filter.Match == FilterMatch.MATCH;
            rdoNoMatch.Checked = Filter.Match == FilterMatch.NOMATCH;
            rdoAnd.Checked = Filter.And == FilterAnd.AND;
            rdoOr.Checked = Filter.And == FilterAnd.OR;
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            Filter.Reset();
            LoadData();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Filter.Enable = chkEnable.Checked;
            Filter.Url = txtUrl.Text;
            Filter.Type = txtType.Text;
            Filter.State = txtState.Text;
            Filter.Request = txtRequest.Text;
            Filter.Response = txtResponse.Text;
            Filter.Content = txtContent.Text;
            // Only the highlight, no-match and or buttons are read, so any other state, including
            // neither button being checked, gives HIDE, MATCH and AND.
            Filter.Show = rdoHighlight.Checked ? FilterShow.HIGHLIGHT : FilterShow.HIDE;
            Filter.Match = rdoNoMatch.Checked ? FilterMatch.NOMATCH : FilterMatch.MATCH;
            Filter.And = rdoOr.Checked ? FilterAnd.OR : FilterAnd.AND;
            try
            {
                // Filter already holds the new values before saving, so they stay in place even if
                // the save fails.
                DataHandle.SaveConfigData();
            }
            catch (Exception ex)
            {
                YUExceptionHandler.HandlerErr(ex);
            }
        }
    }
}
