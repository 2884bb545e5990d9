using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Tabs4MDI
{
    /// <summary>
    /// Thin wrapper over the Win32 calls behind IWindowManagement, so the presenters can be driven
    /// by a substitute implementation.
    /// </summary>
    internal class WindowManagement : IWindowManagement
    {
        public string GetWindowText(IntPtr hWnd)
        {
            int length = NativeMethods.GetWindowTextLength(hWnd);
            // A window with no title, or one whose length can't be read, gives an empty string
            // rather than an empty buffer call.
            if (length <= 0)
                return string.Empty;

            // One extra character of capacity for the terminating null that GetWindowText writes.
            // For a 10 character title the buffer holds 11.
            StringBuilder windowText = new StringBuilder(length + 1);
            NativeMethods.GetWindowText(hWnd, windowText, windowText.Capacity);
            return windowText.ToString();
        }

        private IEnumerable<IntPtr> FindWindows(IntPtr parent, NativeMethods.EnumWindowsProc filter)
        {
            List<IntPtr> windows = new List<IntPtr>();

            // The callback returns true every time so enumeration always runs to the end.
            // Returning false would stop at the first window the filter rejects.
            NativeMethods.EnumWindowsProc enumProc = (IntPtr wnd, IntPtr param) =>
            {
                if (filter(wnd, param))
                    windows.Add(wnd);
                // Always enumerate the windows is not dependent on whether we added it or not
                return true;
            };

            // A zero parent means top-level windows. Otherwise all descendants of parent are
            // walked.
            if (parent == IntPtr.Zero)
                NativeMethods.EnumWindows(enumProc, IntPtr.Zero);
            else
                NativeMethods.EnumChildWindows(parent, enumProc, IntPtr.Zero);

            return windows;
        }

        public IEnumerable<IntPtr> FindMdiClientChildWindows(IntPtr mdiClient, IntPtr exclude)
        {
            return FindWindows(mdiClient, (IntPtr wnd, IntPtr param) =>
            {
                // EnumChildWindows also reports grandchildren, so the parent check keeps only
                // direct MDI children. Hidden windows and the excluded one are dropped.
                return GetParent(wnd) == mdiClient &&
                        wnd != exclude &&
                        NativeMethods.IsWindowVisible(wnd);
            });
        }

        public IEnumerable<IntPtr> FindMdiClientParentWindows(Regex parentTextFilter)
        {
            return FindWindows(IntPtr.Zero, (IntPtr wnd, IntPtr param) =>
            {
                // A top-level window counts only if its title matches and it has an MDIClient
                // child. A matching title alone is not enough.
                if (parentTextFilter.IsMatch(GetWindowText(wnd)))
                {
                    IntPtr mdiClient = GetMDIClient(wnd);
                    return mdiClient != IntPtr.Zero;
                }
                return false;
            });
        }

        public void MakeWindowChildWindow(IntPtr hwnd)
        {
            NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_STYLE, NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_STYLE) | NativeMethods.WS_CHILD);
        }

        public bool MakeWindowBorderless(IntPtr hwnd, out int oldStyle, out int oldExStyle)
        {
            // WS_CAPTION and WS_THICKFRAME are what we need to remove to make the title bar and borders not be displayed
            // Remember that these structures are ints so to work with them you need to use & and | to set and unset the relevant properties
            // It took me a bit of time to figure that out from the examples I was looking at. Not enough with just copying them
            int style = NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_STYLE);
            // Minimize and maximize are cleared as well, so an embedded window doesn't keep a
            // minimized or maximized state inside its tab.
            style &= ~(NativeMethods.WS_CAPTION | NativeMethods.WS_THICKFRAME | NativeMethods.WS_SYSMENU | NativeMethods.WS_MINIMIZE | NativeMethods.WS_MAXIMIZE);
            // SetWindowLong returns the previous value. That is the style to give back to
            // SetWindowStyle when reverting.
            oldStyle = NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_STYLE, style);

            int exStyle = NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_EXSTYLE);
            exStyle &= ~(NativeMethods.WS_EX_DLGMODALFRAME | NativeMethods.WS_EX_CLIENTEDGE | NativeMethods.WS_EX_STATICEDGE);
            oldExStyle = NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_EXSTYLE, exStyle);

            // True only if a bit actually changed. A window that was already borderless returns
            // false.
            return (exStyle != oldExStyle) || (oldStyle != style);
        }

        public void SetWindowPos(IntPtr hwnd, int x, int y, int cx, int cy)
        {
            NativeMethods.RECT curSize;
            NativeMethods.GetWindowRect(hwnd, out curSize);
            // GetWindowRect gives screen coordinates; x and y are in the parent's client coordinates.
            NativeMethods.MapWindowPoints(IntPtr.Zero, NativeMethods.GetParent(hwnd), ref curSize, 2);

            // The move is skipped when the position and size have not changed.
            if (curSize.Left != x || curSize.Top != y || curSize.Right - curSize.Left != cx || curSize.Bottom - curSize.Top != cy)
            {
                NativeMethods.SetWindowPos(hwnd, 
                    IntPtr.Zero, // Ignored because the z-order is kept
                    x, y, cx, cy, // Specifies the new position and size of the window (in client coords if the window is a child window) 
                    NativeMethods.SWP_NOZORDER | NativeMethods.SWP_NOACTIVATE);
            }
        }

        public IntPtr MonitorWindowEvents(NativeMethods.WinEventDelegate hookCallback, IntPtr hWnd)
        {
            uint processId;

            // The thread and process of the given window scope the hook to that application only.
            uint threadId = NativeMethods.GetWindowThreadProcessId(hWnd, out processId);

            // We make sure that we can first see when an MDI group is being create or destroyed (this should include when the application starts and closes)
            // and then monitor the processId as well so that we can monitor movement and destroyal of the other relevant windows
            return NativeMethods.SetWinEventHook(NativeMethods.EVENT_OBJECT_CREATE, NativeMethods.EVENT_OBJECT_NAMECHANGE,
                                                IntPtr.Zero, hookCallback, processId, threadId, NativeMethods.WINEVENT_OUTOFCONTEXT | NativeMethods.WINEVENT_SKIPOWNPROCESS);
        }

        public IntPtr MonitorWindowLifetimeEvents(NativeMethods.WinEventDelegate hookCallback)
        {
            // Since I currently dont care about threads and processes elsewhere on the system, these are all set to 0
            // This means that I will monitor the events when MDI windows are destroyed and shown for the entire system because all MDI parents should then be monitored.
            return NativeMethods.SetWinEventHook(NativeMethods.EVENT_OBJECT_DESTROY, NativeMethods.EVENT_OBJECT_SHOW,
                                                IntPtr.Zero, hookCallback, 0, 0, NativeMethods.WINEVENT_OUTOFCONTEXT | NativeMethods.WINEVENT_SKIPOWNPROCESS);
        }

        public Rectangle GetWindowRect(IntPtr hwnd)
        {
            NativeMethods.RECT rc;
            NativeMethods.GetWindowRect(hwnd, out rc);

            return new Rectangle(rc.Left, rc.Top, rc.Right - rc.Left, rc.Bottom - rc.Top);
        }

        public void CloseWindow(IntPtr hwnd)
        {
            // Posted rather than sent, so the target can close or prompt without blocking this
            // thread.
            NativeMethods.PostMessage(hwnd, NativeMethods.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }

        public IntPtr GetParent(IntPtr hwnd)
        {
            return NativeMethods.GetParent(hwnd);
        }

        public IntPtr GetMDIClient(IntPtr hwnd)
        {
            return NativeMethods.FindWindowEx(hwnd, IntPtr.Zero, "MDIClient", null);
        }

        public void MdiActivate(IntPtr mdiClient, IntPtr mdiChild)
        {
            NativeMethods.PostMessage(mdiClient, NativeMethods.WM_MDIACTIVATE, mdiChild, IntPtr.Zero);            
        }

        public void SetParent(IntPtr hwnd, IntPtr parent)
        {
            NativeMethods.SetParent(hwnd, parent);
        }

        public void SetWindowStyle(IntPtr hwnd, int style, int exStyle)
        {
            NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_STYLE, style);
            NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_EXSTYLE, exStyle);
            // Style changes are not applied to the frame until SWP_FRAMECHANGED is sent. The other
            // flags keep position, size, z-order and focus as they are.
            NativeMethods.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0,
                NativeMethods.SWP_NOACTIVATE | NativeMethods.SWP_NOSIZE | NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOZORDER | NativeMethods.SWP_FRAMECHANGED);
        }

        public bool IsChildWindow(IntPtr hwnd)
        {
            int style = NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_STYLE);

            // Popup windows count as child windows here too.
            return (style & (NativeMethods.WS_CHILD | NativeMethods.WS_POPUP)) != 0;
        }

        public void StopMonitoringWindowEvents(IntPtr hook)
        {
            NativeMethods.UnhookWinEvent(hook);
        }

        public bool IsWindowVisible(IntPtr hwnd)
        {
            return NativeMethods.IsWindowVisible(hwnd);
        }
    }
}
