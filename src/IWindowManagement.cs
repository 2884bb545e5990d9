/*
 * Wraps the Win32 window calls made on other processes' windows by raw handle; WindowManagement
 * implements it over NativeMethods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace Tabs4MDI
{
    internal interface IWindowManagement
    {
        string GetWindowText(IntPtr hWnd);
        IEnumerable<IntPtr> FindMdiClientChildWindows(IntPtr mdiClient, IntPtr exclude);
        IEnumerable<IntPtr> FindMdiClientParentWindows(Regex parentTextFilter);
        /// <summary>
        /// The out values hold the styles from before the change, so passing them to SetWindowStyle
        /// restores the frame; the result is true when either style changed.
        /// </summary>
        bool MakeWindowBorderless(IntPtr hwnd, out int oldStyle, out int oldExStyle);
        void SetWindowStyle(IntPtr hwnd, int style, int exStyle);
        bool IsChildWindow(IntPtr hwnd);
        void MakeWindowChildWindow(IntPtr hwnd);
        void SetWindowPos(IntPtr hwnd, int x, int y, int cx, int cy);
        /// <summary>
        /// Hooks create through name-change events for hWnd's process and thread; pass the returned
        /// handle to StopMonitoringWindowEvents.
        /// </summary>
        IntPtr MonitorWindowEvents(NativeMethods.WinEventDelegate hookCallback, IntPtr hWnd);
        IntPtr MonitorWindowLifetimeEvents(NativeMethods.WinEventDelegate hookCallback);
        void StopMonitoringWindowEvents(IntPtr hook);
        Rectangle GetWindowRect(IntPtr hwnd);
        void CloseWindow(IntPtr hwnd);
        IntPtr GetParent(IntPtr hwnd);
        void SetParent(IntPtr hwnd, IntPtr parent);
        IntPtr GetMDIClient(IntPtr hwnd);
        void MdiActivate(IntPtr mdiClient, IntPtr mdiChild);
        bool IsWindowVisible(IntPtr hwnd);
    }
}
