/*
 * Checks single rules of TabForm, the application context and WindowManagement, each inside Run.
 * It covers duplicate and unknown tab keys, the move of view two tabs into view one while view two
 * is collapsed, and which windows get a tab form. It also covers where the properties window goes
 * without a sidebar and how WindowManagement treats borderless windows and sizes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Desktop;
using Xunit;
using static Tabs4MDI.Tests.Harness;

namespace Tabs4MDI.Tests
{
    public class RuleTests
    {
        [Fact]
        public void TabFormKeepsOneTabPerKeyAndIgnoresUnknownKeys() => Run(() =>
        {
            // Built with a zero handle and null arguments, so only its tab bookkeeping is
            // exercised.
            using (TabForm form = new TabForm(IntPtr.Zero, null, null))
            {
                ITabForm tabs = form;
                Assert.True(tabs.CreateNewTab("1", "One", PanelId.Panel1));
                // A key already used is refused even for another panel, and nothing is added
                // there.
                Assert.False(tabs.CreateNewTab("1", "Again", PanelId.SidePanel));
                Assert.Equal(new[] { "1" }, tabs.Tabs(PanelId.Panel1));
                Assert.Empty(tabs.Tabs(PanelId.SidePanel));

                // With view two collapsed, a tab asked for in view two lands in view one.
                Field<SplitContainer>(form, "splitContainer").Panel2Collapsed = true;
                Assert.True(tabs.CreateNewTab("2", "Two", PanelId.Panel2));
                Assert.Equal(PanelId.Panel1, tabs.GetTabPanel("2"));

                // Unknown keys are ignored without throwing and leave existing tab text unchanged.
                tabs.SelectTab("unknown", true);
                tabs.UpdateTabText("unknown", "Renamed");
                Assert.False(tabs.TabExists("unknown"));
                Assert.Equal("One", Field<ExtendedTabControl>(form, "panel1Tabs").TabPages["1"].Text);
            }
        });

        [Fact]
        public void OnlyMatchingHostsWithMdiClientGetTabForm() => Run(() =>
        {
            MdiMainForm other = OpenHost();
            other.Text = "Another program";
            // Plain forms without an MDI client area and a host retitled "Another program" are
            // shown both before and after the program starts.
            new Form { Text = "Microsoft Dynamics NAV Classic" }.Show();
            Tabs4MDIApplicationContext context = StartProgram();
            new MdiMainForm { Text = "Another program" }.Show();
            new Form { Text = "Microsoft Dynamics NAV Classic" }.Show();
            MdiMainForm matching = OpenHost();
            Until(() => TabFormOf(matching) != null);
            // The 200 ms pump gives the program time to attach to a wrong window before the single
            // entry is checked.
            Pump(200);
            Assert.Single(Field<IDictionary>(context, "tabForms"));
        });

        [Fact]
        public void PropertiesWindowGoesToViewOneWithoutSidebar() => Run(() =>
        {
            // With the sidebar setting off, the properties window must go to view one.
            Properties.Settings.Default.Sidebar = false;
            MdiMainForm host = OpenHost();
            TabForm form = StartOn(host);
            Until(() => Fits(form, PanelId.Panel1, Child(host, "Document 1 - Properties")));
        });

        [Fact]
        public void BorderlessWindowStaysAsItIs() => Run(() =>
        {
            Form window = new Form { FormBorderStyle = FormBorderStyle.None };
            window.Show();
            int style, exStyle;
            // A window that already has no border is reported as not changed.
            Assert.False(new WindowManagement().MakeWindowBorderless(window.Handle, out style, out exStyle));
        });

        [Fact]
        public void SetWindowPosResizesWindowToTheGivenSize() => Run(() =>
        {
            Form window = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(10, 10, 100, 100) };
            window.Show();
            // The last two arguments are the size: they yield a 110 by 110 window at (10,10), not
            // a window reaching to (110,110).
            new WindowManagement().SetWindowPos(window.Handle, 10, 10, 110, 110);
            Assert.Equal(new Rectangle(10, 10, 110, 110), window.Bounds);
        });
    }
}
