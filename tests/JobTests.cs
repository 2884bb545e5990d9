/*
 * Drives the whole program against MdiMainForm hosts through Harness and checks what a user would
 * see. Except the first, each test runs inside Run: it opens a host, starts the program, waits
 * with Until for the tab form and for windows to fill their views, then acts through real mouse
 * input or menu items. It then checks tab text, tab colours, window borders, layouts and saved
 * settings. The first test instead holds a named mutex and calls the assembly entry point on its
 * own thread.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Desktop;
using Xunit;
using static Tabs4MDI.Tests.Harness;

namespace Tabs4MDI.Tests
{
    public class JobTests
    {
        [Fact]
        public void SecondInstanceReturnsAtOnce()
        {
            bool created;
            int forms = Application.OpenForms.Count;
            // While this named mutex is owned here, the entry point is expected to return within 5
            // seconds and open no forms.
            using (new Mutex(true, "Tabs4MDI-91FFAB3B-E8C8-4E8B-9003-A66DED1AFF9F", out created))
            {
                // A separate background thread means an entry point that keeps running only makes
                // Join time out instead of hanging the test.
                Thread main = new Thread(() => typeof(TabForm).Assembly.EntryPoint.Invoke(null, null));
                main.IsBackground = true;
                main.Start();
                Assert.True(main.Join(5000));
                Assert.Equal(forms, Application.OpenForms.Count);
            }
        }

        [Fact]
        public void AttachesToHostOpenAtStart() => Run(() =>
        {
            MdiMainForm host = OpenHost();
            TabForm form = StartOn(host);
            Form document = Child(host, "Document 1"), properties = Child(host, "Document 1 - Properties");
            // The document must fill view one and its properties window the side panel before any
            // tab is checked.
            Until(() => Fits(form, PanelId.Panel1, document) && Fits(form, PanelId.SidePanel, properties));
            Assert.Equal("Document 1", Tab(form, PanelId.Panel1, document).Text);
            // Attached windows lose their frames.
            Assert.Equal(FormBorderStyle.None, document.FormBorderStyle);
            Assert.Equal(FormBorderStyle.None, properties.FormBorderStyle);
        });

        [Fact]
        public void HostOpenedLaterGetsTabFormUntilItCloses() => Run(() =>
        {
            // The program starts before any host exists, so this checks that a host opened later
            // is found.
            Tabs4MDIApplicationContext context = StartProgram();
            MdiMainForm host = OpenHost();
            Until(() => TabFormOf(host) != null);
            TabForm form = TabFormOf(host);
            host.Close();
            // The private tabForms dictionary becoming empty shows the host's entry is dropped
            // once the host closes.
            Until(() => form.IsDisposed && Field<IDictionary>(context, "tabForms").Count == 0);
        });

        [Fact]
        public void ChildTabFollowsItsWindow() => Run(() =>
        {
            MdiMainForm host = OpenHost();
            TabForm form = StartOn(host);
            Form document = host.NewDocument();
            Until(() => Fits(form, PanelId.Panel1, document));
            // Setting the text of the document's only TextBox is expected to change its tab text
            // to the same value.
            document.Controls.OfType<TextBox>().Single().Text = "Renamed";
            Until(() => Tab(form, PanelId.Panel1, document).Text == "Renamed");
            // Moving the window away from its place must make the program put it back to fill the
            // view.
            document.Location = new Point(5, 5);
            Until(() => Fits(form, PanelId.Panel1, document));
            // The key is read before Close because the window is disposed afterward.
            string key = document.Handle.ToString();
            document.Close();
            Until(() => !((ITabForm)form).TabExists(key));
        });

        [Fact]
        public void ClickOnTabActivatesItsWindow() => Run(() =>
        {
            MdiMainForm host = OpenHost();
            TabForm form = StartOn(host);
            Form first = Child(host, "Document 1"), second = host.NewDocument();
            // Index 0 among the MDI client's controls is the topmost child, so the new document is
            // in front.
            Until(() => host.Client.Controls.GetChildIndex(second) == 0);
            TabPage tab = Tab(form, PanelId.Panel1, first);
            Xdotool(AtTab(tab) + " click 1");
            // After the click the first document comes to the front and its tab turns ControlText,
            // while the other tabs, including the side panel's, turn GrayText.
            Until(() => host.Client.Controls.GetChildIndex(first) == 0 && tab.ForeColor == SystemColors.ControlText);
            Assert.Equal(SystemColors.GrayText, Tab(form, PanelId.Panel1, second).ForeColor);
            Assert.Equal(SystemColors.GrayText, Tab(form, PanelId.SidePanel, Child(host, "Document 1 - Properties")).ForeColor);
        });

        [Fact]
        public void CloseGlyphAndCloseAllButThis() => Run(() =>
        {
            MdiMainForm host = OpenHost();
            TabForm form = StartOn(host);
            Form first = Child(host, "Document 1"), second = host.NewDocument(), third = host.NewDocument();
            Until(() => Tab(form, PanelId.Panel1, third) != null);
            // Clicking 10 px in from the right edge of the header hits the tab's close glyph.
            Xdotool(AtTab(Tab(form, PanelId.Panel1, first), 10) + " click 1");
            Until(() => first.IsDisposed);
            // Close All But This on the second document must close the third; the 200 ms pump
            // gives any further closes time to happen before the second document and the
            // properties window are checked.
            ContextMenu(form, Tab(form, PanelId.Panel1, second), "Close All But This");
            Until(() => third.IsDisposed);
            Pump(200);
            Assert.False(second.IsDisposed);
            Assert.False(Child(host, "Document 1 - Properties").IsDisposed);
        });

        [Fact]
        public void TabMovesToOtherViewByMenuAndByDrag() => Run(() =>
        {
            MdiMainForm host = OpenHost();
            TabForm form = StartOn(host);
            Form document = Child(host, "Document 1");
            Until(() => Fits(form, PanelId.Panel1, document));
            ContextMenu(form, Tab(form, PanelId.Panel1, document), "Send To Other View");
            Until(() => Fits(form, PanelId.Panel2, document));
            Control target = Field<ExtendedTabControl>(form, "panel1Tabs");
            // Presses on the tab, moves 20 px left to begin dragging, moves over view one's tab
            // strip at (20,16), moves 5 px more and releases, with pauses so the UI thread handles
            // each step.
            Xdotool(AtTab(Tab(form, PanelId.Panel2, document)) + " mousedown 1 sleep 0.2 mousemove_relative --sync -- -20 0 sleep 0.2 " + At(target, new Point(20, 16)) + " sleep 0.2 mousemove_relative --sync 5 0 sleep 0.3 mouseup 1");
            Until(() => Fits(form, PanelId.Panel1, document));
        });

        [Fact]
        public void LayoutsMoveTabsAndKeepTheRatio() => Run(() =>
        {
            MdiMainForm host = OpenHost();
            TabForm form = StartOn(host);
            Form document = Child(host, "Document 1");
            Until(() => Fits(form, PanelId.Panel1, document));
            ContextMenu(form, Tab(form, PanelId.Panel1, document), "Send To Other View");
            LayoutSelectionPanel layouts = Field<LayoutSelectionPanel>(form, "layoutSelectionPanel");
            SplitContainer split = Field<SplitContainer>(form, "splitContainer");
            // In the side-by-side layout the ratio is the splitter distance over the width, for
            // example 800 / 1600 = 0.5.
            double ratio = (double)split.SplitterDistance / split.Width;
            // The layout buttons are clicked at x 12, 37 and 62: the first collapses view two and
            // moves the document to view one, the second stacks the views and puts it back in view
            // two, the third returns to side by side.
            Xdotool(At(layouts, new Point(12, 16)) + " click 1");
            Until(() => split.Panel2Collapsed && Fits(form, PanelId.Panel1, document));
            Xdotool(At(layouts, new Point(37, 16)) + " click 1");
            Until(() => split.Orientation == Orientation.Horizontal && Fits(form, PanelId.Panel2, document));
            // With ratio 0.5 and height 900 the distance must be about 450; precision 2 compares
            // to two decimal places.
            Assert.Equal(ratio, (double)split.SplitterDistance / split.Height, 2);
            Xdotool(At(layouts, new Point(62, 16)) + " click 1");
            Until(() => split.Orientation == Orientation.Vertical);
            Assert.Equal(ratio, (double)split.SplitterDistance / split.Width, 2);
        });

        [Fact]
        public void PinAndSplittersSaveTheirSettings() => Run(() =>
        {
            MdiMainForm host = OpenHost();
            TabForm form = StartOn(host);
            Form document = Child(host, "Document 1");
            // Closing the only properties window empties the side panel, yet with the settings as
            // reset it stays visible until the pin is clicked, which hides it and clears
            // AlwaysShowSidebar.
            Child(host, "Document 1 - Properties").Close();
            Control sidePanel = Field<Control>(form, "sidePanel");
            Until(() => Field<Control>(form, "sidePanelTabs").Controls.Count == 0);
            Pump(200);
            Assert.True(sidePanel.Visible);
            Xdotool(At(Field<CheckBox>(form, "pinButton")) + " click 1");
            Until(() => !sidePanel.Visible && !Properties.Settings.Default.AlwaysShowSidebar);
            host.NewProperties();
            Until(() => sidePanel.Visible);

            // Drags the sidebar splitter 50 px left, so the width must change from 300 and the
            // document must still fill view one.
            Xdotool(At(Field<Control>(form, "sidebarSplitter")) + " mousedown 1 sleep 0.2 mousemove_relative --sync -- -50 0 sleep 0.2 mouseup 1");
            Until(() => sidePanel.Width != 300 && Fits(form, PanelId.Panel1, document));
            SplitContainer split = Field<SplitContainer>(form, "splitContainer");
            // One pixel past SplitterDistance lies on the splitter bar; dragging it 100 px right
            // must change ViewRatio from 50.
            Xdotool(At(split, new Point(split.SplitterDistance + 1, split.Height / 2)) + " mousedown 1 sleep 0.2 mousemove_relative --sync 100 0 sleep 0.2 mouseup 1");
            Until(() => Properties.Settings.Default.ViewRatio != 50 && Fits(form, PanelId.Panel1, document));
            // The final sidebar width must be the saved one.
            Assert.Equal(sidePanel.Width, Properties.Settings.Default.SidebarWidth);
        });

        [Fact]
        public void ExitGivesWindowsTheirFramesBack() => Run(() =>
        {
            MdiMainForm host = OpenHost();
            // The context is kept so its tray icon can be reached.
            Tabs4MDIApplicationContext context = StartProgram();
            Until(() => TabFormOf(host) != null);
            TabForm form = TabFormOf(host);
            Form document = Child(host, "Document 1"), properties = Child(host, "Document 1 - Properties");
            // Waiting until the properties window is borderless makes the later Sizable check show
            // a restored frame.
            Until(() => properties.FormBorderStyle == FormBorderStyle.None);
            // Clicks Exit in the tray icon's menu through PerformClick.
            Field<NotifyIcon>(context, "notifyIcon").ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Exit").PerformClick();
            Until(() => form.IsDisposed);
            Assert.Equal(FormBorderStyle.Sizable, document.FormBorderStyle);
            Assert.Equal(FormBorderStyle.Sizable, properties.FormBorderStyle);
        });
    }
}
