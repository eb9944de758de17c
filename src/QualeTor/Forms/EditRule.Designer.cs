using System.Drawing;
using System.Windows.Forms;

namespace QualeTor
{
    partial class EditRule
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
            this.lblAction = new Label();
            this.cboAction = new ComboBox();
            this.lblWillowData = new Label();
            this.txtWillowData = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // lblMatch
            this.lblMatch.AutoSize = true;
            this.lblMatch.Location = new Point(12, 15);
            this.lblMatch.Name = "lblMatch";
            this.lblMatch.Text = "Match:";
            // txtMatch
            this.txtMatch.Location = new Point(64, 12);
            this.txtMatch.Name = "txtMatch";
            this.txtMatch.Size = new Size(404, 20);
            this.txtMatch.TabIndex = 1;
            // lblAction
            this.lblAction.AutoSize = true;
            this.lblAction.Location = new Point(12, 41);
            this.lblAction.Name = "lblAction";
            this.lblAction.Text = "Action:";
            // cboAction
            this.cboAction.Location = new Point(64, 38);
            this.cboAction.Name = "cboAction";
            this.cboAction.Size = new Size(404, 21);
            this.cboAction.TabIndex = 3;
            this.cboAction.SelectedIndexChanged += new System.EventHandler(this.cboAction_SelectedIndexChanged);
            this.cboAction.TextChanged += new System.EventHandler(this.cboAction_TextChanged);
            // lblWillowData
            this.lblWillowData.AutoSize = true;
            this.lblWillowData.Location = new Point(12, 70);
            this.lblWillowData.Name = "lblWillowData";
            this.lblWillowData.Text = "Merge files (one path a line):";
            // txtWillowData
            this.txtWillowData.AcceptsReturn = true;
            this.txtWillowData.Location = new Point(12, 88);
            this.txtWillowData.Multiline = true;
            this.txtWillowData.Name = "txtWillowData";
            this.txtWillowData.ScrollBars = ScrollBars.Both;
            this.txtWillowData.Size = new Size(456, 130);
            this.txtWillowData.TabIndex = 5;
            this.txtWillowData.WordWrap = false;
            // btnOK
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(312, 228);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(393, 228);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            // EditRule
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(480, 263);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtWillowData);
            this.Controls.Add(this.lblWillowData);
            this.Controls.Add(this.cboAction);
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.txtMatch);
            this.Controls.Add(this.lblMatch);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditRule";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Edit Rule";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label lblMatch;
        private TextBox txtMatch;
        private Label lblAction;
        private ComboBox cboAction;
        private Label lblWillowData;
        private TextBox txtWillowData;
        private Button btnOK;
        private Button btnCancel;
    }
}
