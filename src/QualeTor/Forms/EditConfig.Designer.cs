using System.Drawing;
using System.Windows.Forms;

namespace QualeTor
{
    partial class EditConfig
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
            this.lblNetPath = new Label();
            this.txtNetPath = new TextBox();
            this.lblTempPath = new Label();
            this.txtTempPath = new TextBox();
            this.lblMinName = new Label();
            this.txtMinName = new TextBox();
            this.lblFormatName = new Label();
            this.txtFormatName = new TextBox();
            this.lblEncoder = new Label();
            this.txtEncoder = new TextBox();
            this.lblColor = new Label();
            this.lblBackColor = new Label();
            this.lblHost = new Label();
            this.cboHostColor = new ComboBox();
            this.cboHostBackColor = new ComboBox();
            this.lblRule = new Label();
            this.cboRuleColor = new ComboBox();
            this.cboRuleBackColor = new ComboBox();
            this.lblExten = new Label();
            this.cboExtenColor = new ComboBox();
            this.cboExtenBackColor = new ComboBox();
            this.lblAddRule = new Label();
            this.dgvAddRule = new DataGridView();
            this.colType = new DataGridViewTextBoxColumn();
            this.colURL = new DataGridViewTextBoxColumn();
            this.colPath = new DataGridViewTextBoxColumn();
            this.colFileType = new DataGridViewTextBoxColumn();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAddRule)).BeginInit();
            this.SuspendLayout();
            // lblNetPath
            this.lblNetPath.AutoSize = true;
            this.lblNetPath.Location = new Point(12, 15);
            this.lblNetPath.Name = "lblNetPath";
            this.lblNetPath.Text = "Net path:";
            // txtNetPath
            this.txtNetPath.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtNetPath.Location = new Point(120, 12);
            this.txtNetPath.Name = "txtNetPath";
            this.txtNetPath.Size = new Size(428, 20);
            this.txtNetPath.TabIndex = 1;
            // lblTempPath
            this.lblTempPath.AutoSize = true;
            this.lblTempPath.Location = new Point(12, 41);
            this.lblTempPath.Name = "lblTempPath";
            this.lblTempPath.Text = "Temp path:";
            // txtTempPath
            this.txtTempPath.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtTempPath.Location = new Point(120, 38);
            this.txtTempPath.Name = "txtTempPath";
            this.txtTempPath.Size = new Size(428, 20);
            this.txtTempPath.TabIndex = 3;
            // lblMinName
            this.lblMinName.AutoSize = true;
            this.lblMinName.Location = new Point(12, 67);
            this.lblMinName.Name = "lblMinName";
            this.lblMinName.Text = "Min file name:";
            // txtMinName
            this.txtMinName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtMinName.Location = new Point(120, 64);
            this.txtMinName.Name = "txtMinName";
            this.txtMinName.Size = new Size(428, 20);
            this.txtMinName.TabIndex = 5;
            // lblFormatName
            this.lblFormatName.AutoSize = true;
            this.lblFormatName.Location = new Point(12, 93);
            this.lblFormatName.Name = "lblFormatName";
            this.lblFormatName.Text = "Format file name:";
            // txtFormatName
            this.txtFormatName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtFormatName.Location = new Point(120, 90);
            this.txtFormatName.Name = "txtFormatName";
            this.txtFormatName.Size = new Size(428, 20);
            this.txtFormatName.TabIndex = 7;
            // lblEncoder
            this.lblEncoder.AutoSize = true;
            this.lblEncoder.Location = new Point(12, 119);
            this.lblEncoder.Name = "lblEncoder";
            this.lblEncoder.Text = "Encoder:";
            // txtEncoder
            this.txtEncoder.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtEncoder.Location = new Point(120, 116);
            this.txtEncoder.Name = "txtEncoder";
            this.txtEncoder.Size = new Size(428, 20);
            this.txtEncoder.TabIndex = 9;
            // lblColor
            this.lblColor.AutoSize = true;
            this.lblColor.Location = new Point(120, 148);
            this.lblColor.Name = "lblColor";
            this.lblColor.Text = "Color";
            // lblBackColor
            this.lblBackColor.AutoSize = true;
            this.lblBackColor.Location = new Point(310, 148);
            this.lblBackColor.Name = "lblBackColor";
            this.lblBackColor.Text = "Back color";
            // lblHost
            this.lblHost.AutoSize = true;
            this.lblHost.Location = new Point(12, 169);
            this.lblHost.Name = "lblHost";
            this.lblHost.Text = "Host:";
            // cboHostColor
            this.cboHostColor.FormattingEnabled = true;
            this.cboHostColor.Location = new Point(120, 166);
            this.cboHostColor.Name = "cboHostColor";
            this.cboHostColor.Size = new Size(180, 21);
            this.cboHostColor.TabIndex = 13;
            // cboHostBackColor
            this.cboHostBackColor.FormattingEnabled = true;
            this.cboHostBackColor.Location = new Point(310, 166);
            this.cboHostBackColor.Name = "cboHostBackColor";
            this.cboHostBackColor.Size = new Size(180, 21);
            this.cboHostBackColor.TabIndex = 14;
            // lblRule
            this.lblRule.AutoSize = true;
            this.lblRule.Location = new Point(12, 196);
            this.lblRule.Name = "lblRule";
            this.lblRule.Text = "Rule:";
            // cboRuleColor
            this.cboRuleColor.FormattingEnabled = true;
            this.cboRuleColor.Location = new Point(120, 193);
            this.cboRuleColor.Name = "cboRuleColor";
            this.cboRuleColor.Size = new Size(180, 21);
            this.cboRuleColor.TabIndex = 16;
            // cboRuleBackColor
            this.cboRuleBackColor.FormattingEnabled = true;
            this.cboRuleBackColor.Location = new Point(310, 193);
            this.cboRuleBackColor.Name = "cboRuleBackColor";
            this.cboRuleBackColor.Size = new Size(180, 21);
            this.cboRuleBackColor.TabIndex = 17;
            // lblExten
            this.lblExten.AutoSize = true;
            this.lblExten.Location = new Point(12, 223);
            this.lblExten.Name = "lblExten";
            this.lblExten.Text = "Extension:";
            // cboExtenColor
            this.cboExtenColor.FormattingEnabled = true;
            this.cboExtenColor.Location = new Point(120, 220);
            this.cboExtenColor.Name = "cboExtenColor";
            this.cboExtenColor.Size = new Size(180, 21);
            this.cboExtenColor.TabIndex = 19;
            // cboExtenBackColor
            this.cboExtenBackColor.FormattingEnabled = true;
            this.cboExtenBackColor.Location = new Point(310, 220);
            this.cboExtenBackColor.Name = "cboExtenBackColor";
            this.cboExtenBackColor.Size = new Size(180, 21);
            this.cboExtenBackColor.TabIndex = 20;
            // lblAddRule
            this.lblAddRule.AutoSize = true;
            this.lblAddRule.Location = new Point(12, 254);
            this.lblAddRule.Name = "lblAddRule";
            this.lblAddRule.Text = "Add rule mapping (Type: url, file or *):";
            // dgvAddRule
            this.dgvAddRule.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.dgvAddRule.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAddRule.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAddRule.Columns.AddRange(new DataGridViewColumn[] {
            this.colType,
            this.colURL,
            this.colPath,
            this.colFileType});
            this.dgvAddRule.Location = new Point(12, 272);
            this.dgvAddRule.Name = "dgvAddRule";
            this.dgvAddRule.Size = new Size(536, 150);
            this.dgvAddRule.TabIndex = 22;
            // colType
            this.colType.HeaderText = "Type";
            this.colType.Name = "colType";
            // colURL
            this.colURL.HeaderText = "URL";
            this.colURL.Name = "colURL";
            // colPath
            this.colPath.HeaderText = "Path";
            this.colPath.Name = "colPath";
            // colFileType
            this.colFileType.HeaderText = "FileType";
            this.colFileType.Name = "colFileType";
            // btnOK
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(392, 432);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 23;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(473, 432);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 24;
            this.btnCancel.Text = "Cancel";
            // EditConfig
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(560, 467);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dgvAddRule);
            this.Controls.Add(this.lblAddRule);
            this.Controls.Add(this.cboExtenBackColor);
            this.Controls.Add(this.cboExtenColor);
            this.Controls.Add(this.lblExten);
            this.Controls.Add(this.cboRuleBackColor);
            this.Controls.Add(this.cboRuleColor);
            this.Controls.Add(this.lblRule);
            this.Controls.Add(this.cboHostBackColor);
            this.Controls.Add(this.cboHostColor);
            this.Controls.Add(this.lblHost);
            this.Controls.Add(this.lblBackColor);
            this.Controls.Add(this.lblColor);
            this.Controls.Add(this.txtEncoder);
            this.Controls.Add(this.lblEncoder);
            this.Controls.Add(this.txtFormatName);
            this.Controls.Add(this.lblFormatName);
            this.Controls.Add(this.txtMinName);
            this.Controls.Add(this.lblMinName);
            this.Controls.Add(this.txtTempPath);
            this.Controls.Add(this.lblTempPath);
            this.Controls.Add(this.txtNetPath);
            this.Controls.Add(this.lblNetPath);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(480, 400);
            this.Name = "EditConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Willow Config";
            ((System.ComponentModel.ISupportInitialize)(this.dgvAddRule)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label lblNetPath;
        private TextBox txtNetPath;
        private Label lblTempPath;
        private TextBox txtTempPath;
        private Label lblMinName;
        private TextBox txtMinName;
        private Label lblFormatName;
        private TextBox txtFormatName;
        private Label lblEncoder;
        private TextBox txtEncoder;
        private Label lblColor;
        private Label lblBackColor;
        private Label lblHost;
        private ComboBox cboHostColor;
        private ComboBox cboHostBackColor;
        private Label lblRule;
        private ComboBox cboRuleColor;
        private ComboBox cboRuleBackColor;
        private Label lblExten;
        private ComboBox cboExtenColor;
        private ComboBox cboExtenBackColor;
        private Label lblAddRule;
        private DataGridView dgvAddRule;
        private DataGridViewTextBoxColumn colType;
        private DataGridViewTextBoxColumn colURL;
        private DataGridViewTextBoxColumn colPath;
        private DataGridViewTextBoxColumn colFileType;
        private Button btnOK;
        private Button btnCancel;
    }
}
