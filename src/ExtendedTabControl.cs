using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Tabs4MDI {
  /// <summary>
  /// A TabControl that draws its own tab headers, each with a close glyph at its right end, and
  /// whose tabs can be dragged onto another ExtendedTabControl that allows drops.
  /// </summary>
  internal class ExtendedTabControl : TabControl {
    private const int GlyphSize = 8;

    public event TabPageCloseEventHandler TabPageClose;

    private TabPage m_dragPage;
    private Point m_dragStart;

    private static Rectangle GetCloseGlyphRect(Rectangle header) {
      return new Rectangle(header.Right - GlyphSize - 6, header.Top + (header.Height - GlyphSize) / 2, GlyphSize, GlyphSize);
    }

    private int GetTabIndexAt(Point location) {
      for (int i = 0; i < TabCount; i++) {
        if (GetTabRect(i).Contains(location)) {
          return i;
        }
      }
      return -1;
    }

    protected override void OnDrawItem(DrawItemEventArgs e) {
      TabPage page = TabPages[e.Index];
      Rectangle glyph = GetCloseGlyphRect(e.Bounds);
      Rectangle text = new Rectangle(e.Bounds.X + 4, e.Bounds.Y, glyph.Left - e.Bounds.X - 8, e.Bounds.Height);
      TextRenderer.DrawText(e.Graphics, page.Text, Font, text, page.ForeColor, TextFormatFlags.Left | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
      using (Pen pen = new Pen(page.ForeColor, 1.5f)) {
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        e.Graphics.DrawLine(pen, glyph.Left, glyph.Top, glyph.Right, glyph.Bottom);
        e.Graphics.DrawLine(pen, glyph.Left, glyph.Bottom, glyph.Right, glyph.Top);
      }
      base.OnDrawItem(e);
    }

    protected override void OnMouseClick(MouseEventArgs e) {
      int index = GetTabIndexAt(e.Location);
      // A click on the close glyph closes the tab and is not passed on as a click on the tab.
      if (e.Button == MouseButtons.Left && index >= 0 && GetCloseGlyphRect(GetTabRect(index)).Contains(e.Location)) {
        TabPageClose?.Invoke(this, new TabPageCloseEventArgs(TabPages[index]));
        return;
      }
      base.OnMouseClick(e);
    }

    protected override void OnMouseDown(MouseEventArgs e) {
      int index = GetTabIndexAt(e.Location);
      m_dragPage = e.Button == MouseButtons.Left && index >= 0 ? TabPages[index] : null;
      m_dragStart = e.Location;
      base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e) {
      base.OnMouseMove(e);
      Size dragSize = SystemInformation.DragSize;
      if (m_dragPage != null && e.Button == MouseButtons.Left &&
          (Math.Abs(e.X - m_dragStart.X) > dragSize.Width || Math.Abs(e.Y - m_dragStart.Y) > dragSize.Height)) {
        TabPage page = m_dragPage;
        m_dragPage = null;
        DoDragDrop(page, DragDropEffects.Move);
      }
    }

    protected override void OnDragOver(DragEventArgs e) {
      base.OnDragOver(e);
      TabPage page = e.Data.GetData(typeof(TabPage)) as TabPage;
      e.Effect = page != null && page.Parent is ExtendedTabControl && page.Parent != this ? DragDropEffects.Move : DragDropEffects.None;
    }

    protected override void OnDragDrop(DragEventArgs e) {
      base.OnDragDrop(e);
      TabPage page = e.Data.GetData(typeof(TabPage)) as TabPage;
      TabControl source = page?.Parent as TabControl;
      if (source is ExtendedTabControl && source != this) {
        source.TabPages.Remove(page);
        TabPages.Add(page);
      }
    }
  }
}
