using System.Drawing;
using System.Windows.Forms;

namespace QualeTor
{
    partial class frmManHost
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
            this.lblHosts = new Label();
            this.txtHosts = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // lblHosts
            this.lblHosts.AutoSize = true;
            this.lblHosts.Location = new Point(12, 12);
            this.lblHosts.Name = "lblHosts";
            this.lblHosts.Text = "One host a line: IP name name ...  (lines starting with # are skipped)";
            // txtHosts
            this.txtHosts.AcceptsReturn = true;
            this.txtHosts.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtHosts.Location = new Point(12, 30);
            this.txtHosts.Multiline = true;
            this.txtHosts.Name = "txtHosts";
            this.txtHosts.ScrollBars = ScrollBars.Both;
            this.txtHosts.Size = new Size(456, 250);
            this.txtHosts.TabIndex = 1;
            this.txtHosts.WordWrap = false;
            // btnOK
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(312, 290);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(393, 290);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // frmManHost
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(480, 325);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtHosts);
            this.Controls.Add(this.lblHosts);
            this.MinimizeBox = false;
            this.Name = "frmManHost";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Manage Host";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label lblHosts;
        private TextBox txtHosts;
        private Button btnOK;
        private Button btnCancel;
    }
}
