using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Tabs4MDI
{
    /// <summary>
    /// Gives each MDI host window whose title matches WindowTitleRegex a tab form, for as long as
    /// the host lives. Its tray icon's Exit ends the program.
    /// </summary>
    internal class Tabs4MDIApplicationContext : ApplicationContext
    {
        private readonly IWindowManagement windowManagement;
        private readonly ITabFormPresenterFactory presenterFactory;
        private readonly ITabFormFactory tabFormFactory;
        private readonly Regex windowTitleRegex = new Regex(Properties.Settings.Default.WindowTitleRegex);
        private readonly Dictionary<IntPtr, ITabForm> tabForms = new Dictionary<IntPtr, ITabForm>();
        // Kept in a field so the delegate lives as long as the hook that calls it.
        private readonly NativeMethods.WinEventDelegate lifetimeCallback;
        private readonly IntPtr lifetimeHook;
        private readonly NotifyIcon notifyIcon;

        public Tabs4MDIApplicationContext(IWindowManagement windowManagement, ITabFormPresenterFactory presenterFactory, ITabFormFactory tabFormFactory)
        {
            this.windowManagement = windowManagement;
            this.presenterFactory = presenterFactory;
            this.tabFormFactory = tabFormFactory;

            foreach (IntPtr hwnd in windowManagement.FindMdiClientParentWindows(windowTitleRegex))
                AddTabForm(hwnd);

            lifetimeCallback = WindowLifetimeCallback;
            lifetimeHook = windowManagement.MonitorWindowLifetimeEvents(lifetimeCallback);

            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("Exit", null, (sender, e) => ExitThread());
            notifyIcon = new NotifyIcon { Icon = SystemIcons.Application, Text = "Tabs4MDI", ContextMenuStrip = menu, Visible = true };
        }

        private void AddTabForm(IntPtr hwnd)
        {
            ITabForm tabForm = tabFormFactory.Create(hwnd, presenterFactory, windowManagement);
            tabForms[hwnd] = tabForm;
            tabForm.Show();
        }

        private void WindowLifetimeCallback(IntPtr hook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint eventThread, uint eventTime)
        {
            if (idObject != NativeMethods.OBJID_WINDOW)
                return;

            ITabForm tabForm;
            if (eventType == NativeMethods.EVENT_OBJECT_SHOW)
            {
                if (!tabForms.ContainsKey(hwnd) &&
                    !windowManagement.IsChildWindow(hwnd) &&
                    windowTitleRegex.IsMatch(windowManagement.GetWindowText(hwnd)) &&
                    windowManagement.GetMDIClient(hwnd) != IntPtr.Zero)
                    AddTabForm(hwnd);
            }
            else if (eventType == NativeMethods.EVENT_OBJECT_DESTROY && tabForms.TryGetValue(hwnd, out tabForm))
            {
                tabForms.Remove(hwnd);
                // The form may be gone already, destroyed with its host.
                tabForm.Close();
            }
        }

        protected override void ExitThreadCore()
        {
            windowManagement.StopMonitoringWindowEvents(lifetimeHook);
            foreach (ITabForm tabForm in tabForms.Values.ToList())
            {
                tabForm.RevertChanges();
                tabForm.Close();
            }
            tabForms.Clear();
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
            base.ExitThreadCore();
        }
    }
}
