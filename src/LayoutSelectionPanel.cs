using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Tabs4MDI {
  /// <summary>
  /// One button for each layout of the two views; the selected one is shown pressed.
  /// </summary>
  internal class LayoutSelectionPanel : UserControl {
    internal enum LayoutStyle { Single, Horizontal, Vertical }

    public delegate void LayoutChangedEventHandler(object sender, EventArgs e);

    public event LayoutChangedEventHandler LayoutChanged;

    private readonly Dictionary<LayoutStyle, RadioButton> m_buttons = new Dictionary<LayoutStyle, RadioButton>();
    private LayoutStyle m_selectedLayout;

    public LayoutSelectionPanel() {
      Size = new Size(75, 32);
      foreach (LayoutStyle style in Enum.GetValues(typeof(LayoutStyle))) {
        RadioButton button = new RadioButton { Appearance = Appearance.Button, Bounds = new Rectangle((int)style * 25, 3, 25, 26), Tag = style };
        button.Paint += Button_Paint;
        button.Click += Button_Click;
        m_buttons[style] = button;
        Controls.Add(button);
      }
      SelectedLayout = LayoutStyle.Single;
    }

    public LayoutStyle SelectedLayout {
      get { return m_selectedLayout; }
      set {
        m_selectedLayout = value;
        m_buttons[value].Checked = true;
      }
    }

    private void Button_Click(object sender, EventArgs e) {
      LayoutStyle style = (LayoutStyle)((Control)sender).Tag;
      if (style != m_selectedLayout) {
        SelectedLayout = style;
        LayoutChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    // Draws the layout as a frame, split by a line for the two-view layouts.
    private void Button_Paint(object sender, PaintEventArgs e) {
      Control button = (Control)sender;
      Rectangle frame = new Rectangle(6, 7, button.Width - 13, button.Height - 15);
      using (Pen pen = new Pen(button.ForeColor)) {
        e.Graphics.DrawRectangle(pen, frame);
        switch ((LayoutStyle)button.Tag) {
          case LayoutStyle.Horizontal:
            e.Graphics.DrawLine(pen, frame.Left, frame.Top + frame.Height / 2, frame.Right, frame.Top + frame.Height / 2);
            break;
          case LayoutStyle.Vertical:
            e.Graphics.DrawLine(pen, frame.Left + frame.Width / 2, frame.Top, frame.Left + frame.Width / 2, frame.Bottom);
            break;
        }
      }
    }
  }
}
