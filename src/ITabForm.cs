/*
 * Declares the contract between the tab strip window and the code that drives it. Tabs are keyed
 * by string and placed in a PanelId panel, and user actions come back as events carrying that key.
 * The factory interfaces let a form be built for an MDI parent handle, together with a presenter
 * factory and the shared IWindowManagement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Tabs4MDI
{
    public delegate void TabPageCloseEventHandler(object sender, TabPageCloseEventArgs e);

    internal interface ITabForm
    {
        void ResizeForm(int width, int height);

        event EventHandler<EventArgs<string>> TabSelected;
        event EventHandler<EventArgs<PanelId>> PanelSizeChanged;
        event EventHandler<EventArgs<string>> TabAdded;
        event EventHandler<EventArgs<string>> TabRemoved;
        event EventHandler<EventArgs<string>> CloseTab;
        event EventHandler<EventArgs<string>> CloseAllButThisTab;
        event EventHandler<EventArgs> RevertWindowStyle;

        Rectangle GetPanelRect(string key);
        Rectangle GetTabRect(string key);
        PanelId GetTabPanel(string key);
        IntPtr GetFormHandle();

        bool CreateNewTab(string key, string text, PanelId panel);
        void UpdateTabText(string key, string text);
        bool TabExists(string key);
        void RemoveTab(string key);
        void SelectTab(string key, bool topMost);
        void MoveTabToOtherView(string key);
        IEnumerable<string> Tabs(PanelId panel);
        void RevertChanges();

        void Show();
        void Close();
    }

    internal interface ITabFormPresenterFactory
    {
        ITabFormPresenter Create(ITabForm tabForm, IntPtr hwnd, IWindowManagement windowManagement);
    }

    internal interface ITabFormFactory
    {
        ITabForm Create(IntPtr mdiParentHwnd, ITabFormPresenterFactory presenterFactory, IWindowManagement windowManagement);
    }

    /// <summary>
    /// Each panel owns one bit so values can be combined, e.g. Panel1 | Panel2 is 3; Undefined is
    /// 0, with no bit set.
    /// </summary>
    [Flags]
    internal enum PanelId
    {
        Undefined = 0,
        Panel1 = 1 << 0,
        Panel2 = 1 << 1,
        SidePanel = 1 << 2
    }
}
