/*
 * Edits one extension row: its Match text and seven known keys of its Action string, which
 * ExActionList holds as key:value pairs separated by semicolons. The constructor parses Action and
 * shows each known key. btnOK_Click parses the stored Action again, sets or removes only those
 * keys, and writes Match and the rebuilt string back to the row, so keys with no field on this
 * form are kept.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace QualeTor
{
    /// <summary>
    /// 编辑扩展：Match和各动作(key:value;key:value)
    /// </summary>
    public partial class EditExten : Form
    {
        private DataRow m_dr;

        public EditExten(DataRow dr)
        {
            InitializeComponent();
            m_dr = dr;
            ExActionList list = ExActionList.Parse(dr["Action"].ToString());
            txtMatch.Text = dr["Match"].ToString();
            txtOverrideHost.Text = list.GetValueByKey("x-overrideHost");
            txtRequestTrickleDelay.Text = list.GetValueByKey("request-trickle-delay");
            txtResponseTrickleDelay.Text = list.GetValueByKey("response-trickle-delay");
            txtReplaceRequestHeader.Text = list.GetValueByKey("x-replace-request-header");
            txtReplaceResponseHeader.Text = list.GetValueByKey("x-replace-response-header");
            // Any nonempty value, not only "true", checks the box; a missing key reads as empty
            // and leaves it unchecked.
            chkBreakRequest.Checked = list.GetValueByKey("x-breakrequest") != string.Empty;
            chkBreakResponse.Checked = list.GetValueByKey("x-breakresponse") != string.Empty;
        }

        /// <summary>
        /// Trims the value, then removes the key when it is empty and sets it otherwise; for
        /// example "  " removes the key and " 200 " stores "200".
        /// </summary>
        private static void SetKey(ExActionList list, string key, string value)
        {
            value = value.Trim();
            if (value == string.Empty)
                list.Remove(key);
            else
                list[key] = value;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ExActionList list = ExActionList.Parse(m_dr["Action"].ToString());
            SetKey(list, "x-overrideHost", txtOverrideHost.Text);
            SetKey(list, "request-trickle-delay", txtRequestTrickleDelay.Text);
            SetKey(list, "response-trickle-delay", txtResponseTrickleDelay.Text);
            SetKey(list, "x-replace-request-header", txtReplaceRequestHeader.Text);
            SetKey(list, "x-replace-response-header", txtReplaceResponseHeader.Text);
            // An unchecked box passes an empty string, so the key is dropped rather than stored as
            // false.
            SetKey(list, "x-breakrequest", chkBreakRequest.Checked ? "true" : string.Empty);
            SetKey(list, "x-breakresponse", chkBreakResponse.Checked ? "true" : string.Empty);
            m_dr["Match"] = txtMatch.Text;
            m_dr["Action"] = list.ToString();
        }
    }
}
