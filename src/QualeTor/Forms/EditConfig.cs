/*
 * Edits five text settings, the text and background color names of three session kinds, and the
 * add-rule mapping table. The constructor fills the text boxes from Config by key, gives each
 * color combo box the names of the non-system known colors, and copies each AddRule row into the
 * grid by value. btnOK_Click writes the grid rows, the text settings and the colors back, then
 * reloads the add-rule data and the net path, and saves the config data set last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace QualeTor
{
    /// <summary>
    /// 配置：Other的各项、命中会话的颜色(MatchShow)、添加规则的映射(AddRule)
    /// </summary>
    public partial class EditConfig : Form
    {
        /// <summary>
        /// Parallel to m_Values: the key at index i is read into, and saved from, the text box at
        /// index i, so both arrays must keep the same length and order.
        /// </summary>
        private static readonly string[] m_Keys = { "NetPath", "TempPath", "MinName", "FormatName", "Encoder" };
        private TextBox[] m_Values;
        private DataTable m_AddRule;

        public EditConfig()
        {
            InitializeComponent();
            m_Values = new TextBox[] { txtNetPath, txtTempPath, txtMinName, txtFormatName, txtEncoder };
            for (int i = 0; i < m_Keys.Length; i++)
            {
                m_Values[i].Text = Config.GetValue(m_Keys[i]);
            }

            List<string> colors = new List<string>();
            // KnownColor also lists system colors such as Window or ControlText; those are skipped
            // so only fixed named colors are offered.
            foreach (KnownColor kc in Enum.GetValues(typeof(KnownColor)))
            {
                Color c = Color.FromKnownColor(kc);
                if (!c.IsSystemColor)
                    colors.Add(c.Name);
            }
            LoadColor(DataHandle.DRHostSession, cboHostColor, cboHostBackColor, colors);
            LoadColor(DataHandle.DRRuleSession, cboRuleColor, cboRuleBackColor, colors);
            LoadColor(DataHandle.DRExtenSession, cboExtenColor, cboExtenBackColor, colors);

            // 不绑定：Mono的DataGridView绑定DataTable时新行会错位，确定时再写回AddRule表
            m_AddRule = DataHandle.ConfigDS.Tables["AddRule"];
            foreach (DataRow dr in m_AddRule.Rows)
            {
                dgvAddRule.Rows.Add(dr["Type"], dr["URL"], dr["Path"], dr["FileType"]);
            }
        }

        /// <summary>
        /// Each combo box gets its own copy of the names, then shows the color names stored in the
        /// given session kind's row.
        /// </summary>
        private static void LoadColor(DataRow dr, ComboBox color, ComboBox backColor, List<string> colors)
        {
            color.Items.AddRange(colors.ToArray());
            backColor.Items.AddRange(colors.ToArray());
            color.Text = dr["Color"].ToString();
            backColor.Text = dr["BackColor"].ToString();
        }

        private static void SaveColor(DataRow dr, ComboBox color, ComboBox backColor)
        {
            dr["Color"] = color.Text;
            dr["BackColor"] = backColor.Text;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                dgvAddRule.EndEdit();
                // The table is emptied and rebuilt from the grid, so rows removed in the grid are
                // gone; a row is added only if it is not the new-row placeholder and its four
                // cells are not all empty.
                m_AddRule.Clear();
                foreach (DataGridViewRow row in dgvAddRule.Rows)
                {
                    string[] values = new string[4];
                    for (int i = 0; i < values.Length; i++)
                    {
                        // A cell with no value becomes an empty string here.
                        values[i] = Convert.ToString(row.Cells[i].Value);
                    }
                    if (!row.IsNewRow && string.Concat(values) != string.Empty)
                        m_AddRule.Rows.Add(values);
                }
                for (int i = 0; i < m_Keys.Length; i++)
                {
                    Config.SaveValue(m_Keys[i], m_Values[i].Text);
                }
                SaveColor(DataHandle.DRHostSession, cboHostColor, cboHostBackColor);
                SaveColor(DataHandle.DRRuleSession, cboRuleColor, cboRuleBackColor);
                SaveColor(DataHandle.DRExtenSession, cboExtenColor, cboExtenBackColor);
                // UserData.InitPath reads NetPath again, so it must run after SaveValue; if any
                // step throws, the steps before it stay applied and the data set is not saved.
                DataHandle.InitAddRuleData();
                UserData.InitPath();
                DataHandle.SaveConfigData();
            }
            catch (Exception ex)
            {
                YUExceptionHandler.HandlerErr(ex);
            }
        }
    }
}
