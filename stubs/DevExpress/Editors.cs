// Stand-in for DevExpress written for Willow on plain WinForms: only the members Willow calls.
// Editors, repository items, appearance helpers, mouse args, look-and-feel and data enums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }

    /// <summary>
    /// Only two members here; the DevExpress UnboundColumnType also has types such as Decimal,
    /// DateTime, String, Boolean and Object.
    /// </summary>
    public enum UnboundColumnType { Bound, Integer }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>Holds the skin settings; the look of the stand-in does not change with them.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public string SkinName { get; set; }
        public bool UseWindowsXPTheme { get; private set; }

        public void SetWindowsXPStyle()
        {
            UseWindowsXPTheme = true;
        }
    }
}

namespace DevExpress.Utils
{
    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
    }

    /// <summary>Font and colours of a painted element, with the text helpers Willow's custom drawing uses.</summary>
    public class AppearanceObject
    {
        private static readonly StringFormat s_Format = CreateFormat();

        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public SizeF CalcTextSize(Graphics g, string text, int width)
        {
            return g.MeasureString(text ?? string.Empty, Font ?? Control.DefaultFont, width, s_Format);
        }

        public Brush GetForeBrush(GraphicsCache cache)
        {
            return cache.GetSolidBrush(ForeColor.IsEmpty ? SystemColors.WindowText : ForeColor);
        }

        public StringFormat GetStringFormat()
        {
            return s_Format;
        }

        private static StringFormat CreateFormat()
        {
            StringFormat f = new StringFormat(StringFormatFlags.NoWrap);
            f.LineAlignment = StringAlignment.Center;
            f.Trimming = StringTrimming.EllipsisCharacter;
            return f;
        }
    }

    /// <summary>Brushes made during one paint, released when the paint ends.</summary>
    public class GraphicsCache : IDisposable
    {
        private readonly Dictionary<Color, SolidBrush> m_Brushes = new Dictionary<Color, SolidBrush>();

        internal SolidBrush GetSolidBrush(Color color)
        {
            SolidBrush b;
            if (!m_Brushes.TryGetValue(color, out b))
            {
                b = new SolidBrush(color);
                m_Brushes[color] = b;
            }
            return b;
        }

        public void Dispose()
        {
            foreach (SolidBrush b in m_Brushes.Values)
                b.Dispose();
            m_Brushes.Clear();
        }
    }

    /// <summary>Mouse args a view handler can mark as handled so the grid skips its own processing.</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        internal DXMouseEventArgs(MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
        }

        public bool Handled { get; set; }

        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
        {
            return e as DXMouseEventArgs ?? new DXMouseEventArgs(e);
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A plain UserControl in this stub, whereas the DevExpress XtraUserControl also follows the
    /// look-and-feel skin.
    /// </summary>
    public class XtraUserControl : UserControl
    {
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Shows a plain WinForms MessageBox, whereas the DevExpress XtraMessageBox draws its own
        /// dialog in the current skin.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    /// <summary>The drop-down a combo box bar item shows; the sender of SelectedValueChanged.</summary>
    public class ComboBoxEdit : ComboBox
    {
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum StyleIndeterminate { Checked, Unchecked, Grayed }

    /// <summary>
    /// Only two kinds here; the DevExpress ButtonPredefines has many more, such as Glyph, Close,
    /// Plus, Minus and Search.
    /// </summary>
    public enum ButtonPredefines { Combo, Ellipsis }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; }
    }

    /// <summary>Items of a combo box; tells the drop-downs showing it when it changes.</summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        private readonly ArrayList m_Items = new ArrayList();

        internal event EventHandler Changed;
        public int Count => m_Items.Count;

        public void AddRange(object[] items)
        {
            m_Items.AddRange(items);
            OnChanged();
        }

        public void Clear()
        {
            m_Items.Clear();
            OnChanged();
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// The grid in this stub paints each cell with an appearance it builds itself and never
        /// reads Appearance or AppearanceFocused, unlike DevExpress, where they style the item's
        /// cells.
        /// </summary>
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
    }

    /// <summary>Check box editor: the grid and the bars toggle it and raise CheckedChanged.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public bool AllowFocused { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public object ValueGrayed { get; set; }
        public event EventHandler CheckedChanged;

        internal void RaiseCheckedChanged(object sender)
        {
            CheckedChanged?.Invoke(sender, EventArgs.Empty);
        }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public TextEditStyles TextEditStyle { get; set; }
        public event EventHandler SelectedValueChanged;

        internal void RaiseSelectedValueChanged(ComboBoxEdit editor)
        {
            SelectedValueChanged?.Invoke(editor, EventArgs.Empty);
        }
    }
}
