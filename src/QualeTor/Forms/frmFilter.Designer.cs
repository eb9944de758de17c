using System.Drawing;
using System.Windows.Forms;

namespace QualeTor
{
    partial class frmFilter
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
            this.chkEnable = new CheckBox();
            this.lblUrl = new Label();
            this.txtUrl = new TextBox();
            this.lblType = new Label();
            this.txtType = new TextBox();
            this.lblState = new Label();
            this.txtState = new TextBox();
            this.lblRequest = new Label();
            this.txtRequest = new TextBox();
            this.lblResponse = new Label();
            this.txtResponse = new TextBox();
            this.lblContent = new Label();
            this.txtContent = new TextBox();
            this.grpShow = new GroupBox();
            this.rdoHide = new RadioButton();
            this.rdoHighlight = new RadioButton();
            this.grpMatch = new GroupBox();
            this.rdoMatch = new RadioButton();
            this.rdoNoMatch = new RadioButton();
            this.grpAnd = new GroupBox();
            this.rdoAnd = new RadioButton();
            this.rdoOr = new RadioButton();
            this.btnReset = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.grpShow.SuspendLayout();
            this.grpMatch.SuspendLayout();
            this.grpAnd.SuspendLayout();
            this.SuspendLayout();
            // chkEnable
            this.chkEnable.AutoSize = true;
            this.chkEnable.Location = new Point(12, 12);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.TabIndex = 0;
            this.chkEnable.Text = "Enable filter";
            // lblUrl
            this.lblUrl.AutoSize = true;
            this.lblUrl.Location = new Point(12, 43);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Text = "Url (space separated):";
            // txtUrl
            this.txtUrl.Location = new Point(140, 40);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Size = new Size(308, 20);
            this.txtUrl.TabIndex = 2;
            // lblType
            this.lblType.AutoSize = true;
            this.lblType.Location = new Point(12, 69);
            this.lblType.Name = "lblType";
            this.lblType.Text = "Content-Type:";
            // txtType
            this.txtType.Location = new Point(140, 66);
            this.txtType.Name = "txtType";
            this.txtType.Size = new Size(308, 20);
            this.txtType.TabIndex = 4;
            // lblState
            this.lblState.AutoSize = true;
            this.lblState.Location = new Point(12, 95);
            this.lblState.Name = "lblState";
            this.lblState.Text = "Status (e.g. 30x):";
            // txtState
            this.txtState.Location = new Point(140, 92);
            this.txtState.Name = "txtState";
            this.txtState.Size = new Size(308, 20);
            this.txtState.TabIndex = 6;
            // lblRequest
            this.lblRequest.AutoSize = true;
            this.lblRequest.Location = new Point(12, 121);
            this.lblRequest.Name = "lblRequest";
            this.lblRequest.Text = "Request header:";
            // txtRequest
            this.txtRequest.Location = new Point(140, 118);
            this.txtRequest.Name = "txtRequest";
            this.txtRequest.Size = new Size(308, 20);
            this.txtRequest.TabIndex = 8;
            // lblResponse
            this.lblResponse.AutoSize = true;
            this.lblResponse.Location = new Point(12, 147);
            this.lblResponse.Name = "lblResponse";
            this.lblResponse.Text = "Response header:";
            // txtResponse
            this.txtResponse.Location = new Point(140, 144);
            this.txtResponse.Name = "txtResponse";
            this.txtResponse.Size = new Size(308, 20);
            this.txtResponse.TabIndex = 10;
            // lblContent
            this.lblContent.AutoSize = true;
            this.lblContent.Location = new Point(12, 173);
            this.lblContent.Name = "lblContent";
            this.lblContent.Text = "Content:";
            // txtContent
            this.txtContent.Location = new Point(140, 170);
            this.txtContent.Name = "txtContent";
            this.txtContent.Size = new Size(308, 20);
            this.txtContent.TabIndex = 12;
            // grpShow
            this.grpShow.Controls.Add(this.rdoHide);
            this.grpShow.Controls.Add(this.rdoHighlight);
            this.grpShow.Location = new Point(12, 200);
            this.grpShow.Name = "grpShow";
            this.grpShow.Size = new Size(140, 66);
            this.grpShow.TabIndex = 13;
            this.grpShow.TabStop = false;
            this.grpShow.Text = "Show";
            // rdoHide
            this.rdoHide.Location = new Point(10, 18);
            this.rdoHide.Name = "rdoHide";
            this.rdoHide.Size = new Size(120, 20);
            this.rdoHide.TabIndex = 0;
            this.rdoHide.Text = "Hide";
            // rdoHighlight
            this.rdoHighlight.Location = new Point(10, 40);
            this.rdoHighlight.Name = "rdoHighlight";
            this.rdoHighlight.Size = new Size(120, 20);
            this.rdoHighlight.TabIndex = 1;
            this.rdoHighlight.Text = "Highlight";
            // grpMatch
            this.grpMatch.Controls.Add(this.rdoMatch);
            this.grpMatch.Controls.Add(this.rdoNoMatch);
            this.grpMatch.Location = new Point(160, 200);
            this.grpMatch.Name = "grpMatch";
            this.grpMatch.Size = new Size(140, 66);
            this.grpMatch.TabIndex = 14;
            this.grpMatch.TabStop = false;
            this.grpMatch.Text = "Match";
            // rdoMatch
            this.rdoMatch.Location = new Point(10, 18);
            this.rdoMatch.Name = "rdoMatch";
            this.rdoMatch.Size = new Size(120, 20);
            this.rdoMatch.TabIndex = 0;
            this.rdoMatch.Text = "Match";
            // rdoNoMatch
            this.rdoNoMatch.Location = new Point(10, 40);
            this.rdoNoMatch.Name = "rdoNoMatch";
            this.rdoNoMatch.Size = new Size(120, 20);
            this.rdoNoMatch.TabIndex = 1;
            this.rdoNoMatch.Text = "Not match";
            // grpAnd
            this.grpAnd.Controls.Add(this.rdoAnd);
            this.grpAnd.Controls.Add(this.rdoOr);
            this.grpAnd.Location = new Point(308, 200);
            this.grpAnd.Name = "grpAnd";
            this.grpAnd.Size = new Size(140, 66);
            this.grpAnd.TabIndex = 15;
            this.grpAnd.TabStop = false;
            this.grpAnd.Text = "Conditions";
            // rdoAnd
            this.rdoAnd.Location = new Point(10, 18);
            this.rdoAnd.Name = "rdoAnd";
            this.rdoAnd.Size = new Size(120, 20);
            this.rdoAnd.TabIndex = 0;
            this.rdoAnd.Text = "AND";
            // rdoOr
            this.rdoOr.Location = new Point(10, 40);
            this.rdoOr.Name = "rdoOr";
            this.rdoOr.Size = new Size(120, 20);
            this.rdoOr.TabIndex = 1;
            this.rdoOr.Text = "OR";
            // btnReset
            this.btnReset.Location = new Point(12, 278);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new Size(75, 23);
            this.btnReset.TabIndex = 16;
            this.btnReset.Text = "Reset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // btnOK
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(292, 278);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 17;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(373, 278);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "Cancel";
            // frmFilter
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(460, 313);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.grpAnd);
            this.Controls.Add(this.grpMatch);
            this.Controls.Add(this.grpShow);
            this.Controls.Add(this.txtContent);
            this.Controls.Add(this.lblContent);
            this.Controls.Add(this.txtResponse);
            this.Controls.Add(this.lblResponse);
            this.Controls.Add(this.txtRequest);
            this.Controls.Add(this.lblRequest);
            this.Controls.Add(this.txtState);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.txtType);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.txtUrl);
            this.Controls.Add(this.lblUrl);
            this.Controls.Add(this.chkEnable);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFilter";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Filter";
            this.grpShow.ResumeLayout(false);
            this.grpShow.PerformLayout();
            this.grpMatch.ResumeLayout(false);
            this.grpMatch.PerformLayout();
            this.grpAnd.ResumeLayout(false);
            this.grpAnd.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CheckBox chkEnable;
        private Label lblUrl;
        private TextBox txtUrl;
        private Label lblType;
        private TextBox txtType;
        private Label lblState;
        private TextBox txtState;
        private Label lblRequest;
        private TextBox txtRequest;
        private Label lblResponse;
        private TextBox txtResponse;
        private Label lblContent;
        private TextBox txtContent;
        private GroupBox grpShow;
        private RadioButton rdoHide;
        private RadioButton rdoHighlight;
        private GroupBox grpMatch;
        private RadioButton rdoMatch;
        private RadioButton rdoNoMatch;
        private GroupBox grpAnd;
        private RadioButton rdoAnd;
        private RadioButton rdoOr;
        private Button btnReset;
        private Button btnOK;
        private Button btnCancel;
    }
}
