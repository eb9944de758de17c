using System.Drawing;
using System.Windows.Forms;

namespace QualeTor
{
    partial class EditExten
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblMatch = new Label();
            this.txtMatch = new TextBox();
            this.lblOverrideHost = new Label();
            this.txtOverrideHost = new TextBox();
            this.lblRequestTrickleDelay = new Label();
            this.txtRequestTrickleDelay = new TextBox();
            this.lblResponseTrickleDelay = new Label();
            this.txtResponseTrickleDelay = new TextBox();
            this.lblReplaceRequestHeader = new Label();
            this.txtReplaceRequestHeader = new TextBox();
            this.lblReplaceResponseHeader = new Label();
            this.txtReplaceResponseHeader = new TextBox();
            this.chkBreakRequest = new CheckBox();
            this.chkBreakResponse = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // lblMatch
            this.lblMatch.AutoSize = true;
            this.lblMatch.Location = new Point(12, 15);
            this.lblMatch.Name = "lblMatch";
            this.lblMatch.Text = "Match:";
            // txtMatch
            this.txtMatch.Location = new Point(168, 12);
            this.txtMatch.Name = "txtMatch";
            this.txtMatch.Size = new Size(300, 20);
            this.txtMatch.TabIndex = 1;
            // lblOverrideHost
            this.lblOverrideHost.AutoSize = true;
            this.lblOverrideHost.Location = new Point(12, 41);
            this.lblOverrideHost.Name = "lblOverrideHost";
            this.lblOverrideHost.Text = "x-overrideHost:";
            // txtOverrideHost
            this.txtOverrideHost.Location = new Point(168, 38);
            this.txtOverrideHost.Name = "txtOverrideHost";
            this.txtOverrideHost.Size = new Size(300, 20);
            this.txtOverrideHost.TabIndex = 3;
            // lblRequestTrickleDelay
            this.lblRequestTrickleDelay.AutoSize = true;
            this.lblRequestTrickleDelay.Location = new Point(12, 67);
            this.lblRequestTrickleDelay.Name = "lblRequestTrickleDelay";
            this.lblRequestTrickleDelay.Text = "request-trickle-delay:";
            // txtRequestTrickleDelay
            this.txtRequestTrickleDelay.Location = new Point(168, 64);
            this.txtRequestTrickleDelay.Name = "txtRequestTrickleDelay";
            this.txtRequestTrickleDelay.Size = new Size(300, 20);
            this.txtRequestTrickleDelay.TabIndex = 5;
            // lblResponseTrickleDelay
            this.lblResponseTrickleDelay.AutoSize = true;
            this.lblResponseTrickleDelay.Location = new Point(12, 93);
            this.lblResponseTrickleDelay.Name = "lblResponseTrickleDelay";
            this.lblResponseTrickleDelay.Text = "response-trickle-delay:";
            // txtResponseTrickleDelay
            this.txtResponseTrickleDelay.Location = new Point(168, 90);
            this.txtResponseTrickleDelay.Name = "txtResponseTrickleDelay";
            this.txtResponseTrickleDelay.Size = new Size(300, 20);
            this.txtResponseTrickleDelay.TabIndex = 7;
            // lblReplaceRequestHeader
            this.lblReplaceRequestHeader.AutoSize = true;
            this.lblReplaceRequestHeader.Location = new Point(12, 119);
            this.lblReplaceRequestHeader.Name = "lblReplaceRequestHeader";
            this.lblReplaceRequestHeader.Text = "x-replace-request-header:";
            // txtReplaceRequestHeader
            this.txtReplaceRequestHeader.Location = new Point(168, 116);
            this.txtReplaceRequestHeader.Name = "txtReplaceRequestHeader";
            this.txtReplaceRequestHeader.Size = new Size(300, 20);
            this.txtReplaceRequestHeader.TabIndex = 9;
            // lblReplaceResponseHeader
            this.lblReplaceResponseHeader.AutoSize = true;
            this.lblReplaceResponseHeader.Location = new Point(12, 145);
            this.lblReplaceResponseHeader.Name = "lblReplaceResponseHeader";
            this.lblReplaceResponseHeader.Text = "x-replace-response-header:";
            // txtReplaceResponseHeader
            this.txtReplaceResponseHeader.Location = new Point(168, 142);
            this.txtReplaceResponseHeader.Name = "txtReplaceResponseHeader";
            this.txtReplaceResponseHeader.Size = new Size(300, 20);
            this.txtReplaceResponseHeader.TabIndex = 11;
            // chkBreakRequest
            this.chkBreakRequest.AutoSize = true;
            this.chkBreakRequest.Location = new Point(168, 168);
            this.chkBreakRequest.Name = "chkBreakRequest";
            this.chkBreakRequest.TabIndex = 12;
            this.chkBreakRequest.Text = "x-breakrequest";
            // chkBreakResponse
            this.chkBreakResponse.AutoSize = true;
            this.chkBreakResponse.Location = new Point(318, 168);
            this.chkBreakResponse.Name = "chkBreakResponse";
            this.chkBreakResponse.TabIndex = 13;
            this.chkBreakResponse.Text = "x-breakresponse";
            // btnOK
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(312, 200);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 14;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(393, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            // EditExten
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(480, 235);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkBreakResponse);
            this.Controls.Add(this.chkBreakRequest);
            this.Controls.Add(this.txtReplaceResponseHeader);
            this.Controls.Add(this.lblReplaceResponseHeader);
            this.Controls.Add(this.txtReplaceRequestHeader);
            this.Controls.Add(this.lblReplaceRequestHeader);
            this.Controls.Add(this.txtResponseTrickleDelay);
            this.Controls.Add(this.lblResponseTrickleDelay);
            this.Controls.Add(this.txtRequestTrickleDelay);
            this.Controls.Add(this.lblRequestTrickleDelay);
            this.Controls.Add(this.txtOverrideHost);
            this.Controls.Add(this.lblOverrideHost);
            this.Controls.Add(this.txtMatch);
            this.Controls.Add(this.lblMatch);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditExten";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Edit Extension";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label lblMatch;
        private TextBox txtMatch;
        private Label lblOverrideHost;
        private TextBox txtOverrideHost;
        private Label lblRequestTrickleDelay;
        private TextBox txtRequestTrickleDelay;
        private Label lblResponseTrickleDelay;
        private TextBox txtResponseTrickleDelay;
        private Label lblReplaceRequestHeader;
        private TextBox txtReplaceRequestHeader;
        private Label lblReplaceResponseHeader;
        private TextBox txtReplaceResponseHeader;
        private CheckBox chkBreakRequest;
        private CheckBox chkBreakResponse;
        private Button btnOK;
        private Button btnCancel;
    }
}
