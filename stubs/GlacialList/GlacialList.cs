// Stand-in for the GlacialList list control (GlacialComponents.Controls), a third-party WinForms control that is not
// served: a plain owner-drawn Control with the members the program calls. It draws a header of columns and rows of
// cells (image, text, check box, a hosted control per cell), selects rows by mouse and arrow keys, scrolls with a
// vertical scroll bar and sorts by a column. The enums, the change delegate and the embedded-control interface that
// ship with the program (SYDERA/src/GlacialComponents) are built into this assembly beside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GlacialComponents.Controls
{
    public enum GLGridLineStyles { gridNone, gridDashed, gridSolid }

    public enum SortTypes { None, InsertionSort, MergeSort, QuickSort }

    public enum SortDirections { SortDescending, SortAscending }

    public class ChangedEventArgs : EventArgs
    {
        public ChangedEventArgs(ChangedTypes ctType, GLColumn column, GLItem item, GLSubItem subItem)
        {
            ChangedType = ctType;
            Column = column;
            Item = item;
            SubItem = subItem;
        }

        public ChangedTypes ChangedType { get; }
        public GLColumn Column { get; }
        public GLItem Item { get; }
        public GLSubItem SubItem { get; }
    }

    public class GLColumn
    {
        public string Name { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public int Width { get; set; } = 100;
        public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleLeft;
        public int ImageIndex { get; set; } = -1;
        public bool CheckBoxes { get; set; }
        public bool NumericSort { get; set; }
        /// <summary>
        /// Stored but never read in this stub, so clicking a cell never opens an embedded editor.
        /// In GlacialList, a value other than None activates that editor in the column's cells.
        /// </summary>
        public GLActivatedEmbeddedTypes ActivatedEmbeddedType { get; set; } = GLActivatedEmbeddedTypes.None;
        public SortDirections LastSortState { get; set; } = SortDirections.SortAscending;
    }

    public class GLColumnCollection : CollectionBase
    {
        private readonly GlacialList owner;

        internal GLColumnCollection(GlacialList owner) { this.owner = owner; }

        public GLColumn this[int index] => (GLColumn)List[index];

        public int Add(GLColumn column) { int i = List.Add(column); owner.Invalidate(); return i; }

        public void AddRange(GLColumn[] columns)
        {
            foreach (GLColumn c in columns) List.Add(c);
            owner.Invalidate();
        }
    }

    public class GLSubItem
    {
        private string text = string.Empty;
        private Control control;
        internal GLItem Owner;

        public string Text { get => text; set { text = value ?? string.Empty; Changed(); } }
        public bool ForceText { get; set; }
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Black;
        public bool Checked { get; set; }
        public int ImageIndex { get; set; } = -1;
        public HorizontalAlignment ImageAlignment { get; set; } = HorizontalAlignment.Left;

        /// <summary>A control shown inside the cell (a link, say); the list places it over the cell.</summary>
        public Control Control { get => control; set { control = value; Changed(); } }

        /// <summary>Where the cell was last drawn, in list coordinates.</summary>
        public Rectangle LastCellRect { get; internal set; }

        private void Changed() { Owner?.Parent?.Invalidate(); }
    }

    public class GLSubItemCollection : CollectionBase
    {
        private readonly GLItem owner;

        internal GLSubItemCollection(GLItem owner) { this.owner = owner; }

        /// <summary>Reading past the end adds blank cells up to the index, as rows are built cell by cell.</summary>
        public GLSubItem this[int index]
        {
            get
            {
                while (List.Count <= index) Add(new GLSubItem());
                return (GLSubItem)List[index];
            }
        }

        public int Add(GLSubItem subItem) { subItem.Owner = owner; int i = List.Add(subItem); owner.Parent?.Invalidate(); return i; }

        public GLSubItem Add(string text) { GLSubItem s = new GLSubItem { Text = text }; Add(s); return s; }

        public void AddRange(GLSubItem[] subItems) { foreach (GLSubItem s in subItems) Add(s); }
    }

    public class GLItem
    {
        private bool selected;

        public GLItem() { SubItems = new GLSubItemCollection(this); }

        public GLItem(GlacialList parent) : this() { Parent = parent; }

        public GlacialList Parent { get; internal set; }
        public GLSubItemCollection SubItems { get; }
        public object Tag { get; set; }
        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Black;
        public Color RowBorderColor { get; set; } = Color.Black;
        public int RowBorderSize { get; set; }

        public string Text { get => SubItems[0].Text; set => SubItems[0].Text = value; }

        public bool Selected
        {
            get => selected;
            set
            {
                if (selected == value) return;
                selected = value;
                Parent?.OnItemSelected(this);
            }
        }
    }

    public class GLItemCollection : CollectionBase
    {
        private readonly GlacialList owner;

        internal GLItemCollection(GlacialList owner) { this.owner = owner; }

        public GLItem this[int index] => (GLItem)List[index];

        public int Add(GLItem item)
        {
            item.Parent = owner;
            int i = List.Add(item);
            owner.Invalidate();
            return i;
        }

        public GLItem Add(string text)
        {
            GLItem item = new GLItem(owner);
            item.Text = text;
            Add(item);
            return item;
        }

        public void Remove(GLItem item) { List.Remove(item); }

        public int IndexOf(GLItem item) => List.IndexOf(item);

        protected override void OnClear()
        {
            foreach (GLItem item in List)
                foreach (GLSubItem s in item.SubItems)
                    if (s.Control != null) owner.Controls.Remove(s.Control);
        }

        protected override void OnClearComplete() { owner.FocusedItem = null; owner.Invalidate(); }

        protected override void OnRemoveComplete(int index, object value)
        {
            foreach (GLSubItem s in ((GLItem)value).SubItems)
                if (s.Control != null) owner.Controls.Remove(s.Control);
            owner.Invalidate();
        }

        internal void Reorder(IEnumerable<GLItem> items)
        {
            List<GLItem> copy = items.ToList();
            InnerList.Clear();
            InnerList.AddRange(copy);
        }
    }

    public class GlacialList : Control
    {
        private readonly VScrollBar scroll = new VScrollBar();
        private int updating;
        private int itemHeight = 18;

        public GlacialList()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                     | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = Color.White;
            Items = new GLItemCollection(this);
            Columns = new GLColumnCollection(this);
            scroll.Dock = DockStyle.Right;
            scroll.Visible = false;
            scroll.ValueChanged += (s, e) => Invalidate();
            Controls.Add(scroll);
        }

        public event ChangedEventHandler ItemChangedEvent;

        public GLItemCollection Items { get; }
        public GLColumnCollection Columns { get; }
        public int Count => Items.Count;

        /// <summary>
        /// Never read in this stub, so column widths change only through GLColumn.Width.
        /// GlacialList lets the user drag the header dividers to resize columns when this is true.
        /// </summary>
        public bool AllowColumnResize { get; set; } = true;
        public bool AllowMultiselect { get; set; }
        public bool HeaderVisible { get; set; } = true;
        public bool ShowBorder { get; set; } = true;
        public GLGridLineStyles GridLineStyle { get; set; } = GLGridLineStyles.gridSolid;
        public ImageList ImageList { get; set; }
        public Color SelectionColor { get; set; } = SystemColors.Highlight;
        /// <summary>
        /// Never read in this stub: SortColumn always uses LINQ's stable OrderBy whatever value is
        /// set. GlacialList instead chooses its sorting algorithm from this value.
        /// </summary>
        public SortTypes SortType { get; set; } = SortTypes.MergeSort;
        public int ItemHeight { get => itemHeight; set { itemHeight = Math.Max(1, value); Invalidate(); } }

        /// <summary>The row last selected.</summary>
        public GLItem FocusedItem { get; set; }

        /// <summary>The selected rows, in list order.</summary>
        public ArrayList SelectedItems
        {
            get
            {
                ArrayList selected = new ArrayList();
                foreach (GLItem item in Items)
                    if (item.Selected) selected.Add(item);
                return selected;
            }
        }

        public void BeginUpdate() { updating++; }

        public void EndUpdate()
        {
            if (updating > 0) updating--;
            if (updating == 0) Invalidate();
        }

        public new void Invalidate()
        {
            if (updating == 0 && !IsDisposed) base.Invalidate(true);
        }

        /// <summary>Sorts the rows by the text of one column (numbers when the column says so), in its LastSortState.</summary>
        public void SortColumn(int column)
        {
            if (column < 0 || column >= Columns.Count) return;
            GLColumn col = Columns[column];
            IEnumerable<GLItem> rows = Items.Cast<GLItem>();
            IComparer<string> cmp = col.NumericSort ? (IComparer<string>)new NumericComparer() : StringComparer.CurrentCultureIgnoreCase;
            rows = col.LastSortState == SortDirections.SortAscending
                ? rows.OrderBy(i => i.SubItems[column].Text, cmp)
                : rows.OrderByDescending(i => i.SubItems[column].Text, cmp);
            Items.Reorder(rows);
            Invalidate();
        }

        internal void OnItemSelected(GLItem item)
        {
            if (item.Selected)
            {
                if (!AllowMultiselect)
                    foreach (GLItem other in Items)
                        if (other != item && other.Selected) other.Selected = false;
            }
            ItemChangedEvent?.Invoke(this, new ChangedEventArgs(ChangedTypes.SelectionChanged, null, item, null));
            Invalidate();
        }

        private int HeaderHeight => HeaderVisible ? Font.Height + 6 : 0;

        private int VisibleRows => Math.Max(1, (ClientSize.Height - HeaderHeight) / ItemHeight);

        private int RowAt(int y)
        {
            if (y < HeaderHeight) return -1;
            int row = (y - HeaderHeight) / ItemHeight + scroll.Value;
            return row < Items.Count ? row : -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            int row = RowAt(e.Y);
            if (row >= 0)
            {
                GLItem item = Items[row];
                if (AllowMultiselect && (ModifierKeys & Keys.Control) != 0)
                    item.Selected = !item.Selected;
                else
                    item.Selected = true;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (scroll.Visible)
                scroll.Value = Math.Max(0, Math.Min(scroll.Maximum - scroll.LargeChange + 1, scroll.Value - Math.Sign(e.Delta) * 3));
            base.OnMouseWheel(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && Items.Count > 0)
            {
                int row = FocusedItem != null ? Items.IndexOf(FocusedItem) : -1;
                row = Math.Max(0, Math.Min(Items.Count - 1, row + (e.KeyCode == Keys.Up ? -1 : 1)));
                Items[row].Selected = true;
                FocusedItem = Items[row];
                if (row < scroll.Value) scroll.Value = row;
                else if (row >= scroll.Value + VisibleRows) scroll.Value = Math.Min(scroll.Maximum, row - VisibleRows + 1);
            }
            base.OnKeyDown(e);
        }

        private void UpdateScroll()
        {
            bool need = Items.Count > VisibleRows;
            if (need)
            {
                scroll.Minimum = 0;
                scroll.LargeChange = VisibleRows;
                scroll.Maximum = Items.Count - 1;
                if (scroll.Value > Items.Count - VisibleRows) scroll.Value = Math.Max(0, Items.Count - VisibleRows);
            }
            else if (scroll.Value != 0)
            {
                scroll.Value = 0;
            }
            if (scroll.Visible != need) scroll.Visible = need;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            UpdateScroll();
            Graphics g = e.Graphics;
            int width = ClientSize.Width - (scroll.Visible ? scroll.Width : 0);
            int y = 0;

            if (HeaderVisible)
            {
                int x = 0;
                foreach (GLColumn col in Columns)
                {
                    Rectangle r = new Rectangle(x, 0, col.Width, HeaderHeight);
                    ControlPaint.DrawButton(g, r, ButtonState.Normal);
                    DrawText(g, col.Text, Font, SystemColors.ControlText, Rectangle.Inflate(r, -3, 0), col.TextAlignment);
                    x += col.Width;
                }
                y = HeaderHeight;
            }

            for (int row = scroll.Value; row < Items.Count; row++)
            {
                GLItem item = Items[row];
                bool visible = y < ClientSize.Height;
                Rectangle rowRect = new Rectangle(0, y, width, ItemHeight);
                if (visible)
                {
                    using (Brush b = new SolidBrush(item.Selected ? SelectionColor : item.BackColor))
                        g.FillRectangle(b, rowRect);
                    if (item.RowBorderSize > 0)
                        using (Pen p = new Pen(item.RowBorderColor, item.RowBorderSize))
                            g.DrawRectangle(p, rowRect);
                }
                int x = 0;
                for (int c = 0; c < Columns.Count; c++)
                {
                    GLColumn col = Columns[c];
                    GLSubItem sub = item.SubItems[c];
                    Rectangle cell = new Rectangle(x, y, col.Width, ItemHeight);
                    sub.LastCellRect = cell;
                    if (visible) DrawCell(g, item, col, sub, cell);
                    PlaceControl(sub, cell, visible);
                    x += col.Width;
                }
                if (visible && GridLineStyle != GLGridLineStyles.gridNone)
                    using (Pen p = new Pen(SystemColors.ControlLight) { DashStyle = GridLineStyle == GLGridLineStyles.gridDashed ? System.Drawing.Drawing2D.DashStyle.Dash : System.Drawing.Drawing2D.DashStyle.Solid })
                        g.DrawLine(p, 0, y + ItemHeight - 1, width, y + ItemHeight - 1);
                y += ItemHeight;
            }
            for (int row = 0; row < scroll.Value && row < Items.Count; row++)
                foreach (GLSubItem sub in Items[row].SubItems)
                    PlaceControl(sub, Rectangle.Empty, false);

            if (ShowBorder)
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }

        private void DrawCell(Graphics g, GLItem item, GLColumn col, GLSubItem sub, Rectangle cell)
        {
            if (!item.Selected && sub.BackColor != Color.Empty)
                using (Brush b = new SolidBrush(sub.BackColor))
                    g.FillRectangle(b, cell);
            Rectangle inner = Rectangle.Inflate(cell, -2, 0);
            if (col.CheckBoxes)
            {
                int size = Math.Min(13, cell.Height - 2);
                ControlPaint.DrawCheckBox(g, inner.X, cell.Y + (cell.Height - size) / 2, size, size,
                    sub.Checked ? ButtonState.Checked : ButtonState.Normal);
                inner = new Rectangle(inner.X + size + 2, inner.Y, Math.Max(0, inner.Width - size - 2), inner.Height);
            }
            if (ImageList != null && sub.ImageIndex >= 0 && sub.ImageIndex < ImageList.Images.Count)
            {
                Size s = ImageList.ImageSize;
                int ix = sub.ImageAlignment == HorizontalAlignment.Right ? inner.Right - s.Width
                       : sub.ImageAlignment == HorizontalAlignment.Center ? inner.X + (inner.Width - s.Width) / 2 : inner.X;
                g.DrawImage(ImageList.Images[sub.ImageIndex], ix, cell.Y + (cell.Height - s.Height) / 2, s.Width, s.Height);
                if (sub.ImageAlignment == HorizontalAlignment.Left)
                    inner = new Rectangle(inner.X + s.Width + 2, inner.Y, Math.Max(0, inner.Width - s.Width - 2), inner.Height);
            }
            if (sub.Control == null || sub.ForceText)
            {
                Color fore = item.Selected ? Color.White : (sub.ForeColor != Color.Empty ? sub.ForeColor : item.ForeColor);
                DrawText(g, sub.Text, Font, fore, inner, col.TextAlignment);
            }
        }

        private void PlaceControl(GLSubItem sub, Rectangle cell, bool visible)
        {
            Control c = sub.Control;
            if (c == null || sub.ForceText) return;
            if (c.Parent != this) Controls.Add(c);
            if (visible)
            {
                Rectangle r = Rectangle.Inflate(cell, -2, -2);
                if (c.Bounds != r) c.Bounds = r;
            }
            if (c.Visible != visible) c.Visible = visible;
        }

        private static void DrawText(Graphics g, string text, Font font, Color color, Rectangle r, ContentAlignment align)
        {
            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
            string a = align.ToString();
            if (a.EndsWith("Center")) flags |= TextFormatFlags.HorizontalCenter;
            else if (a.EndsWith("Right")) flags |= TextFormatFlags.Right;
            if (text.Contains("\n")) flags |= TextFormatFlags.WordBreak;
            TextRenderer.DrawText(g, text, font, r, color, flags);
        }

        private sealed class NumericComparer : IComparer<string>
        {
            public int Compare(string a, string b)
            {
                double.TryParse(a, NumberStyles.Any, CultureInfo.CurrentCulture, out double x);
                double.TryParse(b, NumberStyles.Any, CultureInfo.CurrentCulture, out double y);
                return x.CompareTo(y);
            }
        }
    }
}
