/*
 * Shows the hit report in a grid as a copy taken once when the form opens, so hits recorded later
 * do not appear.
 */
using System;
using System.Windows.Forms;

namespace QualeTor
{
    /// <summary>
    /// 命中报告
    /// </summary>
    public partial class frmReport : Form
    {
        public frmReport()
        {
            InitializeComponent();
            dgvReport.DataSource = Report.GetReport();
        }
    }
}
