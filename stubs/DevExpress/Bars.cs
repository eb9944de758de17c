// Stand-in for DevExpress written for Willow on plain WinForms: only the members Willow calls.
// Bars: the visible bars' links become a ToolStrip docked at the top of the manager's form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom }
    public enum BarCanDockStyle { All, Top, Bottom }
    public enum BarItemEventFireMode { Default, Immediate, Postponed }
    public enum BarButtonStyle { Default, Check, DropDown }
    public enum BarItemLinkAlignment { Default, Left, Right }
    [Flags]
    public enum BarLinkUserDefines { None = 0, Width = 1 }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        internal ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    /// <summary>A command; the tool strip items made from its links follow Caption, Glyph, Hint and Enabled.</summary>
    public class BarItem
    {
        internal readonly List<ToolStripItem> Shown = new List<ToolStripItem>();
        private string m_Caption;
        private Image m_Glyph;
        private string m_Hint;
        private bool m_Enabled = true;

        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Alignment is stored but never read, so Right-aligned links stay in order with the
        /// others; DevExpress places them at the far end of the bar.
        /// </summary>
        public BarItemLinkAlignment Alignment { get; set; }

        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = value; Update(); }
        }

        public Image Glyph
        {
            get { return m_Glyph; }
            set { m_Glyph = value; Update(); }
        }

        public string Hint
        {
            get { return m_Hint; }
            set { m_Hint = value; Update(); }
        }

        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; Update(); }
        }

        public event ItemClickEventHandler ItemClick;

        /// <summary>The tool strip items showing one link of this item.</summary>
        internal virtual IEnumerable<ToolStripItem> CreateShown(LinkPersistInfo link, ToolTip tips)
        {
            ToolStripButton button = new ToolStripButton();
            button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            button.Click += delegate { ItemClick?.Invoke(this, new ItemClickEventArgs(this)); };
            Shown.Add(button);
            Update();
            yield return button;
        }

        internal void Update()
        {
            foreach (ToolStripItem item in Shown)
            {
                if (!(item is ToolStripControlHost))
                {
                    item.Text = m_Caption;
                    item.Image = m_Glyph;
                }
                item.ToolTipText = m_Hint;
                item.Enabled = m_Enabled;
            }
        }
    }

    public class BarButtonItem : BarItem
    {
        /// <summary>
        /// ButtonStyle is not used: a Check button is a plain push button here, while in DevExpress
        /// it toggles a pressed state.
        /// </summary>
        public BarButtonStyle ButtonStyle { get; set; }
    }

    public class BarLargeButtonItem : BarButtonItem
    {
    }

    /// <summary>
    /// No list of MDI child windows is built, so this shows as one plain button; DevExpress expands
    /// it into the open child forms.
    /// </summary>
    public class BarMdiChildrenListItem : BarItem
    {
    }

    /// <summary>An editor on a bar: a check box (check edit) or a drop-down list (combo box).</summary>
    public class BarEditItem : BarItem
    {
        private object m_EditValue;
        private CheckBox m_Check;

        public RepositoryItem Edit { get; set; }
        public int Width { get; set; }
        /// <summary>
        /// ItemClickFireMode has no effect here; in DevExpress it sets when ItemClick is raised.
        /// </summary>
        public BarItemEventFireMode ItemClickFireMode { get; set; }

        /// <summary>
        /// Setting EditValue updates a check box but not a combo box, whereas DevExpress shows the
        /// new value in either editor.
        /// </summary>
        public object EditValue
        {
            get { return m_EditValue; }
            set
            {
                m_EditValue = value;
                if (m_Check != null)
                    m_Check.Checked = IsTrue(value);
            }
        }

        internal override IEnumerable<ToolStripItem> CreateShown(LinkPersistInfo link, ToolTip tips)
        {
            RepositoryItemCheckEdit checkEdit = Edit as RepositoryItemCheckEdit;
            RepositoryItemComboBox comboEdit = Edit as RepositoryItemComboBox;
            if (checkEdit != null)
            {
                m_Check = new CheckBox();
                m_Check.Text = Caption;
                m_Check.AutoSize = true;
                m_Check.BackColor = Color.Transparent;
                m_Check.Checked = IsTrue(m_EditValue);
                m_Check.CheckedChanged += delegate (object s, EventArgs e)
                {
                    if (IsTrue(m_EditValue) == m_Check.Checked)
                        return;
                    m_EditValue = m_Check.Checked;
                    checkEdit.RaiseCheckedChanged(m_Check);
                };
                tips.SetToolTip(m_Check, Hint);
                yield return Host(m_Check);
            }
            else if (comboEdit != null)
            {
                ToolStripLabel label = new ToolStripLabel(Caption);
                Shown.Add(label);
                yield return label;
                ComboBoxEdit combo = new ComboBoxEdit();
                combo.DropDownStyle = comboEdit.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                combo.Width = (link.UserDefines & BarLinkUserDefines.Width) != 0 ? link.Width : (Width > 0 ? Width : 100);
                EventHandler fill = delegate
                {
                    combo.Items.Clear();
                    foreach (object o in comboEdit.Items)
                        combo.Items.Add(o);
                };
                fill(null, EventArgs.Empty);
                comboEdit.Items.Changed += fill;
                combo.SelectedIndexChanged += delegate
                {
                    m_EditValue = combo.SelectedItem;
                    if (combo.SelectedIndex >= 0)
                        comboEdit.RaiseSelectedValueChanged(combo);
                };
                tips.SetToolTip(combo, Hint);
                yield return Host(combo);
            }
        }

        private ToolStripControlHost Host(Control control)
        {
            ToolStripControlHost host = new ToolStripControlHost(control);
            Shown.Add(host);
            Update();
            return host;
        }

        private static bool IsTrue(object value)
        {
            return value is bool ? (bool)value : string.Equals(Convert.ToString(value), "true", StringComparison.OrdinalIgnoreCase);
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        /// <summary>
        /// keyTip, mostRecentlyUsed and visible are dropped, so a link created with visible false
        /// is still shown here; DevExpress hides it.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string keyTip, bool beginGroup, bool mostRecentlyUsed, bool visible, int width)
            : this(item, beginGroup)
        {
            UserDefines = userDefines;
            Width = width;
        }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
        public BarLinkUserDefines UserDefines { get; }
        public int Width { get; }
    }

    /// <summary>
    /// These options are stored only and never read, while DevExpress uses them to change how a bar
    /// is drawn and behaves.
    /// </summary>
    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        public Bar()
        {
            Visible = true;
        }

        public string BarName { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// DockCol and DockRow are ignored: bars are placed only by DockStyle, in list order, while
        /// DevExpress arranges them by these values.
        /// </summary>
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public bool Visible { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarOptions OptionsBar { get; } = new BarOptions();
    }

    /// <summary>The strip along one side of the form that holds the bars docked there.</summary>
    public class BarDockControl : Control
    {
    }

    public class BarManager : Component, ISupportInitialize
    {
        private static readonly DockStyle[] s_Sides = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
        private readonly ToolTip m_Tips = new ToolTip();
        private bool m_Initializing;
        private bool m_Built;
        private Control m_Form;

        public BarManager(IContainer container)
        {
            container?.Add(this);
            m_Tips.ShowAlways = true;
        }

        public bool AllowCustomization { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }
        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public Control Form
        {
            get { return m_Form; }
            set { m_Form = value; if (!m_Initializing) Build(); }
        }

        public void BeginInit()
        {
            m_Initializing = true;
        }

        public void EndInit()
        {
            m_Initializing = false;
            Build();
        }

        private void Build()
        {
            if (m_Built || m_Form == null)
                return;
            m_Built = true;
            // the dock controls are the Top, Bottom, Left and Right strips, in the order they were added
            for (int i = 0; i < DockControls.Count && i < s_Sides.Length; i++)
            {
                DockControls[i].Dock = s_Sides[i];
                DockControls[i].Size = Size.Empty;
            }
            foreach (Bar bar in Bars)
            {
                if (!bar.Visible || bar.LinksPersistInfo.Count == 0)
                    continue;
                ToolStrip strip = new ToolStrip();
                strip.GripStyle = ToolStripGripStyle.Hidden;
                strip.ShowItemToolTips = true;
                strip.ImageScalingSize = new Size(16, 16);
                strip.Text = bar.Text;
                foreach (LinkPersistInfo link in bar.LinksPersistInfo)
                {
                    if (link.BeginGroup && strip.Items.Count > 0)
                        strip.Items.Add(new ToolStripSeparator());
                    foreach (ToolStripItem item in link.Item.CreateShown(link, m_Tips))
                        strip.Items.Add(item);
                }
                Place(strip, bar.DockStyle);
            }
        }

        private void Place(ToolStrip strip, BarDockStyle side)
        {
            int index = side == BarDockStyle.Bottom ? 1 : side == BarDockStyle.Left ? 2 : side == BarDockStyle.Right ? 3 : 0;
            strip.Dock = s_Sides[index];
            if (index >= DockControls.Count)
            {
                m_Form.Controls.Add(strip);
                strip.SendToBack();
                return;
            }
            BarDockControl host = DockControls[index];
            host.Controls.Add(strip);
            EventHandler fit = delegate
            {
                if (index < 2)
                    host.Height = strip.Height;
                else
                    host.Width = strip.Width;
            };
            strip.SizeChanged += fit;
            fit(null, EventArgs.Empty);
        }
    }
}
