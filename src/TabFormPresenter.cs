using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace Tabs4MDI
{
    /// <summary>
    /// Lays a tab form over the MDI client of one host window and keeps a tab for each MDI child,
    /// talking to the windows only through IWindowManagement.
    /// </summary>
    internal class TabFormPresenter : ITabFormPresenter
    {
        private readonly ITabForm tabForm;
        private readonly IWindowManagement windowManagement;
        private readonly IntPtr mdiClient;
        private readonly IntPtr formHandle;
        private readonly Regex sidebarRegex = new Regex(Properties.Settings.Default.SidebarRegex);
        // The styles each embedded window had before it was made borderless, for RevertWindowStyle.
        private readonly Dictionary<IntPtr, int[]> oldStyles = new Dictionary<IntPtr, int[]>();
        // Kept in a field so the delegate lives as long as the hook that calls it.
        private readonly NativeMethods.WinEventDelegate windowEventCallback;
        private readonly IntPtr windowEventHook;

        public TabFormPresenter(ITabForm tabForm, IntPtr hwnd, IWindowManagement windowManagement)
        {
            this.tabForm = tabForm;
            this.windowManagement = windowManagement;
            mdiClient = windowManagement.GetMDIClient(hwnd);
            formHandle = tabForm.GetFormHandle();

            windowManagement.SetParent(formHandle, mdiClient);
            ResizeToMdiClient();

            tabForm.TabSelected += TabForm_TabSelected;
            tabForm.CloseTab += TabForm_CloseTab;
            tabForm.CloseAllButThisTab += TabForm_CloseAllButThisTab;
            tabForm.TabAdded += TabForm_TabAdded;
            tabForm.PanelSizeChanged += TabForm_PanelSizeChanged;
            tabForm.RevertWindowStyle += TabForm_RevertWindowStyle;

            foreach (IntPtr child in windowManagement.FindMdiClientChildWindows(mdiClient, formHandle))
                AddWindow(child);

            windowEventCallback = WindowEventCallback;
            windowEventHook = windowManagement.MonitorWindowEvents(windowEventCallback, hwnd);
        }

        public void Dispose()
        {
            windowManagement.StopMonitoringWindowEvents(windowEventHook);
            tabForm.TabSelected -= TabForm_TabSelected;
            tabForm.CloseTab -= TabForm_CloseTab;
            tabForm.CloseAllButThisTab -= TabForm_CloseAllButThisTab;
            tabForm.TabAdded -= TabForm_TabAdded;
            tabForm.PanelSizeChanged -= TabForm_PanelSizeChanged;
            tabForm.RevertWindowStyle -= TabForm_RevertWindowStyle;
        }

        private static IntPtr ToHandle(string key)
        {
            return new IntPtr(long.Parse(key));
        }

        private void ResizeToMdiClient()
        {
            Rectangle client = windowManagement.GetWindowRect(mdiClient);
            tabForm.ResizeForm(client.Width, client.Height);
        }

        private void AddWindow(IntPtr hwnd)
        {
            string text = windowManagement.GetWindowText(hwnd);
            PanelId panel = Properties.Settings.Default.Sidebar && sidebarRegex.IsMatch(text) ? PanelId.SidePanel : PanelId.Panel1;
            if (!tabForm.CreateNewTab(hwnd.ToString(), text, panel))
                return;

            int style, exStyle;
            windowManagement.MakeWindowBorderless(hwnd, out style, out exStyle);
            // A window that was hidden and shown again keeps the styles it had first.
            if (!oldStyles.ContainsKey(hwnd))
                oldStyles[hwnd] = new[] { style, exStyle };
            FitWindow(hwnd.ToString());
        }

        // Fits the window into the view its tab is in, below that view's tab strip.
        private void FitWindow(string key)
        {
            Rectangle panel = tabForm.GetPanelRect(key);
            Rectangle tabs = tabForm.GetTabRect(key);
            windowManagement.SetWindowPos(ToHandle(key), panel.X, panel.Y + tabs.Height, panel.Width, panel.Height - tabs.Height);
        }

        private void WindowEventCallback(IntPtr hook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint eventThread, uint eventTime)
        {
            if (idObject != NativeMethods.OBJID_WINDOW || hwnd == IntPtr.Zero)
                return;

            string key = hwnd.ToString();
            switch (eventType)
            {
                case NativeMethods.EVENT_OBJECT_SHOW:
                    if (hwnd != formHandle && windowManagement.GetParent(hwnd) == mdiClient)
                        AddWindow(hwnd);
                    break;
                case NativeMethods.EVENT_OBJECT_DESTROY:
                    oldStyles.Remove(hwnd);
                    tabForm.RemoveTab(key);
                    break;
                case NativeMethods.EVENT_OBJECT_HIDE:
                    tabForm.RemoveTab(key);
                    break;
                case NativeMethods.EVENT_OBJECT_NAMECHANGE:
                    tabForm.UpdateTabText(key, windowManagement.GetWindowText(hwnd));
                    break;
                case NativeMethods.EVENT_OBJECT_LOCATIONCHANGE:
                    if (hwnd == mdiClient)
                        ResizeToMdiClient();
                    else if (tabForm.TabExists(key))
                        FitWindow(key);
                    break;
                case NativeMethods.EVENT_OBJECT_FOCUS:
                    // The focus may be on a window inside an MDI child: its tab is the child's.
                    IntPtr child = hwnd;
                    while (child != IntPtr.Zero && windowManagement.GetParent(child) != mdiClient)
                        child = windowManagement.GetParent(child);
                    if (child != IntPtr.Zero)
                        tabForm.SelectTab(child.ToString(), true);
                    break;
            }
        }

        private void TabForm_TabSelected(object sender, EventArgs<string> e)
        {
            windowManagement.MdiActivate(mdiClient, ToHandle(e.Value));
        }

        private void TabForm_CloseTab(object sender, EventArgs<string> e)
        {
            windowManagement.CloseWindow(ToHandle(e.Value));
        }

        private void TabForm_CloseAllButThisTab(object sender, EventArgs<string> e)
        {
            foreach (string key in tabForm.Tabs(tabForm.GetTabPanel(e.Value)).Where(key => key != e.Value).ToList())
                windowManagement.CloseWindow(ToHandle(key));
        }

        private void TabForm_TabAdded(object sender, EventArgs<string> e)
        {
            FitWindow(e.Value);
            windowManagement.MdiActivate(mdiClient, ToHandle(e.Value));
        }

        private void TabForm_PanelSizeChanged(object sender, EventArgs<PanelId> e)
        {
            foreach (PanelId panel in new[] { PanelId.Panel1, PanelId.Panel2, PanelId.SidePanel })
            {
                if ((e.Value & panel) != 0)
                {
                    foreach (string key in tabForm.Tabs(panel).ToList())
                        FitWindow(key);
                }
            }
        }

        private void TabForm_RevertWindowStyle(object sender, EventArgs e)
        {
            foreach (KeyValuePair<IntPtr, int[]> window in oldStyles)
                windowManagement.SetWindowStyle(window.Key, window.Value[0], window.Value[1]);
        }
    }
}
