using System.Drawing;
using System.Windows.Forms;

namespace Tabs4MDI {
  /// <summary>
  /// A check box shown as a button with a pin: checked, the pin stands upright and the sidebar
  /// stays shown.
  /// </summary>
  internal class PinButton : CheckBox {
    public PinButton() {
      Appearance = Appearance.Button;
    }

    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);
      int x = Width / 2, y = Height / 2;
      using (Pen pen = new Pen(ForeColor, 1.5f)) {
        if (Checked) {
          e.Graphics.DrawRectangle(pen, x - 3, y - 6, 6, 6);
          e.Graphics.DrawLine(pen, x - 5, y, x + 5, y);
          e.Graphics.DrawLine(pen, x, y, x, y + 6);
        } else {
          e.Graphics.DrawRectangle(pen, x, y - 3, 6, 6);
          e.Graphics.DrawLine(pen, x, y - 5, x, y + 5);
          e.Graphics.DrawLine(pen, x, y, x - 6, y);
        }
      }
    }
  }
}
