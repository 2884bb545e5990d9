using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Desktop
{
    /// <summary>
    /// Stand-in for Windows' user32.dll, over this process's Windows Forms windows: a window
    /// handle is Control.Handle. Register hands these functions to libuser32.so, which the
    /// program's DllImport("user32.dll") calls reach. Window events come from a timer that
    /// compares snapshots of all windows.
    /// </summary>
    public static class User32
    {
        const int GWL_STYLE = -16;
        const int WS_POPUP = unchecked((int)0x80000000), WS_CHILD = 0x40000000, WS_VISIBLE = 0x10000000;
        const int WS_CAPTION = 0x00C00000, WS_SYSMENU = 0x00080000, WS_THICKFRAME = 0x00040000;
        const uint SWP_NOSIZE = 0x1, SWP_NOMOVE = 0x2, SWP_FRAMECHANGED = 0x20;
        const uint EVENT_OBJECT_CREATE = 0x8000, EVENT_OBJECT_DESTROY = 0x8001, EVENT_OBJECT_SHOW = 0x8002, EVENT_OBJECT_HIDE = 0x8003;
        const uint EVENT_OBJECT_FOCUS = 0x8005, EVENT_OBJECT_LOCATIONCHANGE = 0x800B, EVENT_OBJECT_NAMECHANGE = 0x800C;
        const uint WINEVENT_SKIPOWNPROCESS = 0x2;
        const uint WM_CLOSE = 0x10, WM_MDIACTIVATE = 0x222;
        // Pseudo process ids: the stand-in MDI program's windows, and all others (the program's).
        const uint MdiProgramProcessId = 1, ProgramProcessId = 2;

        delegate int WindowFunction(IntPtr hwnd);
        delegate IntPtr WindowHandleFunction(IntPtr hwnd);
        delegate int WindowPointerFunction(IntPtr hwnd, IntPtr pointer);
        delegate int GetWindowTextFunction(IntPtr hwnd, IntPtr text, int max);
        delegate int EnumWindowsFunction(IntPtr proc, IntPtr param);
        delegate int EnumChildWindowsFunction(IntPtr parent, IntPtr proc, IntPtr param);
        delegate IntPtr FindWindowExFunction(IntPtr parent, IntPtr after, string className, string title);
        delegate int GetWindowLongFunction(IntPtr hwnd, int index);
        delegate int SetWindowLongFunction(IntPtr hwnd, int index, int value);
        delegate int SetWindowPosFunction(IntPtr hwnd, IntPtr after, int x, int y, int cx, int cy, uint flags);
        delegate int MapWindowPointsFunction(IntPtr from, IntPtr to, IntPtr points, uint count);
        delegate IntPtr SetWinEventHookFunction(uint min, uint max, IntPtr module, IntPtr proc, uint processId, uint threadId, uint flags);
        delegate int PostMessageFunction(IntPtr hwnd, uint message, IntPtr wParam, IntPtr lParam);
        delegate IntPtr SetParentFunction(IntPtr hwnd, IntPtr parent);

        class Hook
        {
            public uint Min, Max, ProcessId, ThreadId, Flags;
            public Delegate Proc;
        }

        class WindowState
        {
            public string Text;
            public bool Visible;
            public Rectangle Bounds;
            public uint ProcessId;
        }

        [DllImport("user32.dll")]
        static extern void RegisterUser32(string name, IntPtr function);

        static readonly List<Delegate> registered = new List<Delegate>();
        static readonly Dictionary<IntPtr, int>[] styles = { new Dictionary<IntPtr, int>(), new Dictionary<IntPtr, int>() };
        static readonly Dictionary<IntPtr, FormBorderStyle> borders = new Dictionary<IntPtr, FormBorderStyle>();
        static readonly Dictionary<IntPtr, Hook> hooks = new Dictionary<IntPtr, Hook>();
        static int lastHook;
        static int uiThreadId;
        static System.Windows.Forms.Timer eventTimer;
        static Dictionary<IntPtr, WindowState> lastWindows;
        static IntPtr lastFocus;

        /// <summary>
        /// Hands every function to libuser32.so. Call it on the UI thread.
        /// </summary>
        public static void Register()
        {
            uiThreadId = Thread.CurrentThread.ManagedThreadId;
            Register("GetWindowTextLength", (WindowFunction)(hwnd => Encoding.UTF8.GetByteCount(Find(hwnd)?.Text ?? "")));
            Register("GetWindowText", (GetWindowTextFunction)GetWindowText);
            Register("EnumWindows", (EnumWindowsFunction)((proc, param) => Enumerate(TopLevelWindows(), proc, param)));
            Register("EnumChildWindows", (EnumChildWindowsFunction)((parent, proc, param) => Enumerate(Descendants(Find(parent)), proc, param)));
            Register("GetParent", (WindowHandleFunction)(hwnd => Handle(Find(hwnd)?.Parent)));
            Register("IsWindowVisible", (WindowFunction)(hwnd => Find(hwnd)?.Visible == true ? 1 : 0));
            Register("FindWindowEx", (FindWindowExFunction)FindWindowEx);
            Register("GetWindowLong", (GetWindowLongFunction)GetWindowLong);
            Register("SetWindowLong", (SetWindowLongFunction)SetWindowLong);
            Register("SetWindowPos", (SetWindowPosFunction)SetWindowPos);
            Register("GetWindowRect", (WindowPointerFunction)GetWindowRect);
            Register("MapWindowPoints", (MapWindowPointsFunction)MapWindowPoints);
            Register("GetWindowThreadProcessId", (WindowPointerFunction)GetWindowThreadProcessId);
            Register("SetWinEventHook", (SetWinEventHookFunction)SetWinEventHook);
            Register("UnhookWinEvent", (WindowFunction)(hook => hooks.Remove(hook) ? 1 : 0));
            Register("PostMessage", (PostMessageFunction)PostMessage);
            Register("SetParent", (SetParentFunction)SetParent);
        }

        static void Register(string name, Delegate function)
        {
            registered.Add(function);
            RegisterUser32(name, Marshal.GetFunctionPointerForDelegate(function));
        }

        // Mono gives a form a new handle when it changes its parent; Windows keeps it. The handle
        // the program knows stays the window's handle here.
        static readonly Dictionary<IntPtr, Control> knownHandles = new Dictionary<IntPtr, Control>();

        static void KeepHandle(Control control)
        {
            if (!knownHandles.ContainsValue(control))
                knownHandles[control.Handle] = control;
        }

        static Control Find(IntPtr hwnd)
        {
            Control control;
            return hwnd == IntPtr.Zero ? null : knownHandles.TryGetValue(hwnd, out control) ? control : Control.FromHandle(hwnd);
        }

        static IntPtr Handle(Control control)
        {
            if (control == null)
                return IntPtr.Zero;
            IntPtr known = knownHandles.FirstOrDefault(pair => pair.Value == control).Key;
            return known != IntPtr.Zero ? known : control.Handle;
        }

        static List<Control> TopLevelWindows()
        {
            return Application.OpenForms.Cast<Form>().Where(form => form.TopLevel && form.IsHandleCreated && !form.IsDisposed).Cast<Control>().ToList();
        }

        static IEnumerable<Control> Descendants(Control parent)
        {
            if (parent == null)
                yield break;
            foreach (Control child in parent.Controls.Cast<Control>().ToList())
            {
                if (!child.IsHandleCreated || child.IsDisposed)
                    continue;
                yield return child;
                foreach (Control descendant in Descendants(child))
                    yield return descendant;
            }
        }

        // The program's callbacks are called through the delegate that Mono gives for the pointer,
        // which may be the program's own delegate type.
        static int Enumerate(IEnumerable<Control> windows, IntPtr proc, IntPtr param)
        {
            Delegate callback = Marshal.GetDelegateForFunctionPointer(proc, typeof(EnumWindowsFunction));
            foreach (Control window in windows.ToList())
            {
                if (!Convert.ToBoolean(callback.DynamicInvoke(Handle(window), param)))
                    return 0;
            }
            return 1;
        }

        static int GetWindowText(IntPtr hwnd, IntPtr text, int max)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(Find(hwnd)?.Text ?? "");
            int length = Math.Max(0, Math.Min(bytes.Length, max - 1));
            Marshal.Copy(bytes, 0, text, length);
            Marshal.WriteByte(text, length, 0);
            return length;
        }

        static IntPtr FindWindowEx(IntPtr parent, IntPtr after, string className, string title)
        {
            IEnumerable<Control> children = parent == IntPtr.Zero ? TopLevelWindows() : Find(parent).Controls.Cast<Control>();
            if (after != IntPtr.Zero)
                children = children.SkipWhile(child => Handle(child) != after).Skip(1);
            Control found = children.FirstOrDefault(child =>
                (className == null || string.Equals(child.GetType().Name, className, StringComparison.OrdinalIgnoreCase)) &&
                (title == null || child.Text == title));
            return Handle(found);
        }

        // Styles that were never set are read off the control: a form's border gives its caption
        // and frame bits.
        static int GetWindowLong(IntPtr hwnd, int index)
        {
            int style;
            Dictionary<IntPtr, int> stored = styles[index == GWL_STYLE ? 0 : 1];
            if (stored.TryGetValue(hwnd, out style) || index != GWL_STYLE)
                return style;
            Control control = Find(hwnd);
            Form form = control as Form;
            if (form != null && form.FormBorderStyle != FormBorderStyle.None)
                style |= WS_CAPTION | WS_SYSMENU | WS_THICKFRAME;
            if (control.Visible)
                style |= WS_VISIBLE;
            if (control.Parent != null)
                style |= WS_CHILD;
            else if (form != null && form.FormBorderStyle == FormBorderStyle.None)
                style |= WS_POPUP;
            return style;
        }

        static int SetWindowLong(IntPtr hwnd, int index, int value)
        {
            int old = GetWindowLong(hwnd, index);
            styles[index == GWL_STYLE ? 0 : 1][hwnd] = value;
            Form form = Find(hwnd) as Form;
            if (form != null && index == GWL_STYLE)
            {
                if ((value & WS_CAPTION) == 0 && form.FormBorderStyle != FormBorderStyle.None)
                {
                    borders[hwnd] = form.FormBorderStyle;
                    form.FormBorderStyle = FormBorderStyle.None;
                }
                else if ((value & WS_CAPTION) != 0 && borders.ContainsKey(hwnd))
                {
                    form.FormBorderStyle = borders[hwnd];
                    borders.Remove(hwnd);
                }
            }
            return old;
        }

        static int SetWindowPos(IntPtr hwnd, IntPtr after, int x, int y, int cx, int cy, uint flags)
        {
            BoundsSpecified specified = ((flags & SWP_NOMOVE) == 0 ? BoundsSpecified.Location : 0) | ((flags & SWP_NOSIZE) == 0 ? BoundsSpecified.Size : 0);
            Control window = Find(hwnd);
            window.SetBounds(x, y, cx, cy, specified);
            // Mono draws a child form's caption only from the moment the form gets its parent, so
            // a frame put back is applied by parenting the form anew; this gives it a new handle.
            Control parent = window.Parent;
            if ((flags & SWP_FRAMECHANGED) != 0 && parent != null && (window as Form)?.FormBorderStyle > FormBorderStyle.None)
            {
                KeepHandle(window);
                int position = parent.Controls.GetChildIndex(window);
                parent.Controls.Remove(window);
                parent.Controls.Add(window);
                parent.Controls.SetChildIndex(window, position);
            }
            return 1;
        }

        static Rectangle ScreenBounds(Control control)
        {
            return control.Parent == null ? control.Bounds : control.Parent.RectangleToScreen(control.Bounds);
        }

        static int GetWindowRect(IntPtr hwnd, IntPtr rect)
        {
            Rectangle bounds = ScreenBounds(Find(hwnd));
            Marshal.Copy(new[] { bounds.Left, bounds.Top, bounds.Right, bounds.Bottom }, 0, rect, 4);
            return 1;
        }

        // Points are in the client coordinates of a window, or in screen coordinates for no window.
        static int MapWindowPoints(IntPtr from, IntPtr to, IntPtr points, uint count)
        {
            Point origin(IntPtr hwnd) => hwnd == IntPtr.Zero ? Point.Empty : Find(hwnd).PointToScreen(Point.Empty);
            Point fromOrigin = origin(from), toOrigin = origin(to);
            int dx = fromOrigin.X - toOrigin.X, dy = fromOrigin.Y - toOrigin.Y;
            int[] values = new int[count * 2];
            Marshal.Copy(points, values, 0, values.Length);
            for (int i = 0; i < values.Length; i += 2)
            {
                values[i] += dx;
                values[i + 1] += dy;
            }
            Marshal.Copy(values, 0, points, values.Length);
            return (dx & 0xFFFF) | (dy << 16);
        }

        // A window belongs to the MDI program when the nearest form that holds it is one of its types.
        static uint ProcessId(Control control)
        {
            while (control != null && !(control is Form))
                control = control.Parent;
            return control != null && control.GetType().Assembly == typeof(User32).Assembly ? MdiProgramProcessId : ProgramProcessId;
        }

        static int GetWindowThreadProcessId(IntPtr hwnd, IntPtr processId)
        {
            if (processId != IntPtr.Zero)
                Marshal.WriteInt32(processId, (int)ProcessId(Find(hwnd)));
            return uiThreadId;
        }

        static IntPtr SetWinEventHook(uint min, uint max, IntPtr module, IntPtr proc, uint processId, uint threadId, uint flags)
        {
            if (eventTimer == null)
            {
                lastWindows = Snapshot(out lastFocus);
                eventTimer = new System.Windows.Forms.Timer { Interval = 50 };
                eventTimer.Tick += (sender, e) => RaiseEvents();
                eventTimer.Start();
            }
            IntPtr id = new IntPtr(++lastHook);
            Delegate callback = Marshal.GetDelegateForFunctionPointer(proc, typeof(WinEventProc));
            hooks[id] = new Hook { Min = min, Max = max, ProcessId = processId, ThreadId = threadId, Flags = flags, Proc = callback };
            return id;
        }

        delegate void WinEventProc(IntPtr hook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint eventThread, uint eventTime);

        static Dictionary<IntPtr, WindowState> Snapshot(out IntPtr focus)
        {
            focus = IntPtr.Zero;
            Dictionary<IntPtr, WindowState> windows = new Dictionary<IntPtr, WindowState>();
            foreach (Control top in TopLevelWindows())
            {
                foreach (Control window in new[] { top }.Concat(Descendants(top)))
                {
                    windows[Handle(window)] = new WindowState { Text = window.Text, Visible = window.Visible, Bounds = ScreenBounds(window), ProcessId = ProcessId(window) };
                    if (window.Focused)
                        focus = Handle(window);
                }
            }
            return windows;
        }

        static void RaiseEvents()
        {
            IntPtr focus;
            Dictionary<IntPtr, WindowState> windows = Snapshot(out focus);
            List<Tuple<uint, IntPtr, WindowState>> events = new List<Tuple<uint, IntPtr, WindowState>>();
            foreach (KeyValuePair<IntPtr, WindowState> window in windows)
            {
                WindowState now = window.Value, last;
                if (!lastWindows.TryGetValue(window.Key, out last))
                {
                    events.Add(Tuple.Create(EVENT_OBJECT_CREATE, window.Key, now));
                    if (now.Visible)
                        events.Add(Tuple.Create(EVENT_OBJECT_SHOW, window.Key, now));
                    continue;
                }
                if (now.Visible != last.Visible)
                    events.Add(Tuple.Create(now.Visible ? EVENT_OBJECT_SHOW : EVENT_OBJECT_HIDE, window.Key, now));
                if (now.Bounds != last.Bounds)
                    events.Add(Tuple.Create(EVENT_OBJECT_LOCATIONCHANGE, window.Key, now));
                if (now.Text != last.Text)
                    events.Add(Tuple.Create(EVENT_OBJECT_NAMECHANGE, window.Key, now));
            }
            foreach (KeyValuePair<IntPtr, WindowState> window in lastWindows.Where(window => !windows.ContainsKey(window.Key)))
                events.Add(Tuple.Create(EVENT_OBJECT_DESTROY, window.Key, window.Value));
            if (focus != lastFocus && focus != IntPtr.Zero)
                events.Add(Tuple.Create(EVENT_OBJECT_FOCUS, focus, windows[focus]));
            lastWindows = windows;
            lastFocus = focus;

            foreach (Tuple<uint, IntPtr, WindowState> windowEvent in events)
            {
                foreach (KeyValuePair<IntPtr, Hook> hook in hooks.ToList())
                {
                    Hook h = hook.Value;
                    uint processId = windowEvent.Item3.ProcessId;
                    if (hooks.ContainsKey(hook.Key) &&
                        windowEvent.Item1 >= h.Min && windowEvent.Item1 <= h.Max &&
                        (h.ProcessId == 0 || h.ProcessId == processId) &&
                        (h.ThreadId == 0 || h.ThreadId == uiThreadId) &&
                        ((h.Flags & WINEVENT_SKIPOWNPROCESS) == 0 || processId != ProgramProcessId))
                        h.Proc.DynamicInvoke(hook.Key, windowEvent.Item1, windowEvent.Item2, 0, 0, (uint)uiThreadId, (uint)Environment.TickCount);
                }
            }
        }

        static int PostMessage(IntPtr hwnd, uint message, IntPtr wParam, IntPtr lParam)
        {
            Control window = Find(hwnd);
            if (window == null)
                return 0;
            if (message == WM_CLOSE && window is Form)
                window.BeginInvoke((Action)(() => ((Form)window).Close()));
            else if (message == WM_MDIACTIVATE && Find(wParam) != null)
            {
                Control child = Find(wParam);
                window.BeginInvoke((Action)(() =>
                {
                    child.BringToFront();
                    child.SelectNextControl(null, true, true, true, false);
                }));
            }
            return 1;
        }

        // The window goes to the back of its new siblings: there is no transparency key here, so
        // the tab form behind leaves the embedded windows in sight.
        static IntPtr SetParent(IntPtr hwnd, IntPtr parent)
        {
            Control window = Find(hwnd);
            IntPtr old = Handle(window.Parent);
            bool visible = window.Visible;
            KeepHandle(window);
            Form form = window as Form;
            if (form != null)
                form.TopLevel = false;
            Find(parent).Controls.Add(window);
            window.SendToBack();
            // Mono hides a form that stops being top-level. Shown again later, so that a form that
            // calls this from its Shown handler doesn't see Shown once more.
            window.BeginInvoke((Action)(() => window.Visible = visible));
            return old;
        }
    }
}
