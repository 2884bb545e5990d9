/*
 * Runs every test body as a queued action on one background STA thread, so the forms, the
 * program's application contexts and the test code all share a single message loop. Run resets the
 * settings, runs the test, then exits every context made by StartProgram, closes all open forms
 * and pumps messages before it releases the calling thread and rethrows any failure. Helpers read
 * private fields by reflection to find tab controls, work out screen rectangles and build xdotool
 * command strings for real mouse input. Pump and Until wait by calling DoEvents in a loop, so the
 * UI thread keeps handling messages while the program reacts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Desktop;
using Xunit;

namespace Tabs4MDI.Tests
{
    /// <summary>
    /// Runs each test on one UI thread with the stand-in user32 registered, starts the program as
    /// Program.Main joins it, and acts as a user would: real mouse input through xdotool.
    /// </summary>
    internal static class Harness
    {
        /// <summary>
        /// Consumed only by the UI thread, one action at a time and in order, so two tests never
        /// run at once.
        /// </summary>
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        /// <summary>
        /// Contexts started during the current test; Run exits and clears them afterwards so one
        /// test's program cannot act on the next test's windows.
        /// </summary>
        static readonly List<Tabs4MDIApplicationContext> contexts = new List<Tabs4MDIApplicationContext>();

        static Harness()
        {
            // The thread is started once, on first use of the class, and is marked background so
            // it never keeps the test process alive.
            Thread ui = new Thread(() =>
            {
                // Registered on the same thread that later runs every queued action, before the
                // first one.
                User32.Register();
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            // Windows Forms expects its controls and OLE drag and drop to live on a
            // single-threaded apartment thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
        }

        public static void Run(Action test)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try
                {
                    // Clears settings saved by an earlier test, such as pin state, sidebar width
                    // or view ratio.
                    Properties.Settings.Default.Reset();
                    test();
                }
                catch (Exception e)
                {
                    error = e;
                }
                // Cleanup also runs after a failure because the catch only stores the error;
                // contexts are exited first, then the remaining forms are closed, then 200 ms of
                // pumping lets close messages finish.
                contexts.ForEach(context => context.ExitThread());
                contexts.Clear();
                // ToList takes a snapshot because closing a form removes it from OpenForms during
                // the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    form.Close();
                Pump(200);
                done.Set();
            });
            done.Wait();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static Tabs4MDIApplicationContext StartProgram()
        {
            Tabs4MDIApplicationContext context = new Tabs4MDIApplicationContext(new WindowManagement(), new TabFormPresenterFactory(), new TabFormFactory());
            contexts.Add(context);
            return context;
        }

        public static MdiMainForm OpenHost()
        {
            MdiMainForm host = new MdiMainForm { Width = 1900 };
            host.Show();
            Pump(100);
            return host;
        }

        public static TabForm StartOn(MdiMainForm host)
        {
            StartProgram();
            Until(() => TabFormOf(host) != null);
            return TabFormOf(host);
        }

        public static TabForm TabFormOf(MdiMainForm host)
        {
            // Null until the program has placed its TabForm inside the host's MDI client area.
            return host.Client.Controls.OfType<TabForm>().FirstOrDefault();
        }

        public static Form Child(MdiMainForm host, string title)
        {
            // Single throws when no child, or more than one, has the title.
            return host.Client.Controls.OfType<MdiChildForm>().Single(child => child.Text == title);
        }

        public static T Field<T>(object owner, string name)
        {
            // Looks only at non-public instance fields declared on the runtime type; a wrong name
            // gives null and the call throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static TabPage Tab(TabForm form, PanelId panel, Form window)
        {
            // Tab pages are keyed by the window handle as a string; the indexer gives null for a
            // missing key, which Fits relies on.
            return Field<ExtendedTabControl>(form, Names[panel]).TabPages[window.Handle.ToString()];
        }

        static readonly Dictionary<PanelId, string> Names = new Dictionary<PanelId, string>
        {
            { PanelId.Panel1, "panel1Tabs" }, { PanelId.Panel2, "panel2Tabs" }, { PanelId.SidePanel, "sidePanelTabs" }
        };

        public static Rectangle OnScreen(Control control)
        {
            // Bounds are in the parent's client coordinates, so the parent converts them; the
            // control needs a parent.
            return control.Parent.RectangleToScreen(control.Bounds);
        }

        /// <summary>
        /// Where a window in the view must lie: the whole view below its tab strip.
        /// </summary>
        public static Rectangle ViewArea(TabForm form, PanelId panel)
        {
            Control tabs = Field<ExtendedTabControl>(form, Names[panel]);
            Rectangle view = OnScreen(tabs.Parent);
            // Example: if the tab control's parent covers screen (100,50)-(900,650) and the tab
            // control ends at y 80, the area is (100,80)-(900,650).
            return Rectangle.FromLTRB(view.Left, OnScreen(tabs).Bottom, view.Right, view.Bottom);
        }

        public static bool Fits(TabForm form, PanelId panel, Form window)
        {
            // The screen rectangle must match exactly, so a one-pixel offset fails; callers retry
            // with Until.
            return Tab(form, panel, window) != null && OnScreen(window) == ViewArea(form, panel);
        }

        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void Until(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Checked before each pump, so a condition still false after 5 seconds fails the
                // test.
                Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void Xdotool(string arguments)
        {
            Process xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false });
            // Messages keep being handled while xdotool waits for the pointer to arrive, then 100
            // ms lets the resulting input be processed.
            while (!xdotool.HasExited)
                Pump(10);
            Pump(100);
        }

        public static string At(Control control, Point point)
        {
            Point screen = control.PointToScreen(point);
            // Example: a control whose client origin is at screen (200,300) with point (12,16)
            // gives "mousemove --sync 212 316".
            return "mousemove --sync " + screen.X + " " + screen.Y;
        }

        public static string At(Control control)
        {
            return At(control, new Point(control.Width / 2, control.Height / 2));
        }

        public static string AtTab(TabPage page, int fromRight = -1)
        {
            TabControl tabs = (TabControl)page.Parent;
            Rectangle header = tabs.GetTabRect(tabs.TabPages.IndexOf(page));
            // Example: a header with Left 0, Right 120, Top 2 and Height 20 gives (20,12) by
            // default and (110,12) with fromRight 10.
            return At(tabs, new Point(fromRight < 0 ? header.Left + 20 : header.Right - fromRight, header.Top + header.Height / 2));
        }

        public static void ContextMenu(TabForm form, TabPage page, string item)
        {
            // Right-clicks the tab with button 3, waits for the menu, then picks the item by its
            // text through PerformClick.
            Xdotool(AtTab(page) + " click 3");
            ContextMenuStrip menu = Field<ContextMenuStrip>(form, "tabContextMenuStrip");
            Until(() => menu.Visible);
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
            Pump(100);
        }
    }
}
