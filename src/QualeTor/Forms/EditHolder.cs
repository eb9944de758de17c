/*
 * Edits the list of text placeholders, each a name and a value. The constructor shows
 * WillowData.holders in the grid when it is set. btnSave_Click rebuilds the list from the grid,
 * replaces WillowData.holders with it, and writes it as indented JSON to Config.sHolderFile,
 * creating the folder first if needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace QualeTor
{
    /// <summary>
    /// 文本占位符编辑：保存到WillowData.holders和holder.json
    /// </summary>
    public partial class EditHolder : Form
    {
        public EditHolder()
        {
            InitializeComponent();
            if (WillowData.holders != null)
            {
                foreach (HolderCell cell in WillowData.holders)
                {
                    dgvHolder.Rows.Add(cell.Name, cell.Value);
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            dgvHolder.EndEdit();
            List<HolderCell> list = new List<HolderCell>();
            foreach (DataGridViewRow row in dgvHolder.Rows)
            {
                string name = Convert.ToString(row.Cells[colName.Index].Value);
                // Rows with an empty name are dropped even when they have a value; repeated names
                // are kept as separate entries.
                if (row.IsNewRow || name == string.Empty)
                    continue;
                HolderCell cell = new HolderCell();
                cell.Name = name;
                cell.Value = Convert.ToString(row.Cells[colValue.Index].Value);
                list.Add(cell);
            }
            // The list in memory is replaced before the write, so a failed write still leaves the
            // new list in use.
            WillowData.holders = list;
            try
            {
                string dir = Path.GetDirectoryName(Config.sHolderFile);
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                File.WriteAllText(Config.sHolderFile, JsonConvert.SerializeObject(list, Formatting.Indented));
            }
            catch (Exception ex)
            {
                YUExceptionHandler.HandlerErr(ex);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
