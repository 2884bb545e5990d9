using System;
using System.Windows.Forms;

namespace Tabs4MDI
{
    /// <summary>
    /// Names the tab whose close glyph was clicked.
    /// </summary>
    public class TabPageCloseEventArgs : EventArgs
    {
        public TabPageCloseEventArgs(TabPage tab)
        {
            Tab = tab;
        }

        public TabPage Tab { get; private set; }
    }
}
