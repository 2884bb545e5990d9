using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NLog;

namespace Tabs4MDI {
  internal partial class TabForm : Form, ITabForm {
    #region Events
    public event EventHandler<EventArgs<string>> TabSelected;
    public event EventHandler<EventArgs<PanelId>> PanelSizeChanged;
    public event EventHandler<EventArgs<string>> TabAdded;
    public event EventHandler<EventArgs<string>> TabRemoved;
    public event EventHandler<EventArgs<string>> CloseTab;
    public event EventHandler<EventArgs> RevertWindowStyle;
    public event EventHandler<EventArgs<string>> CloseAllButThisTab;
    #endregion Events

    #region Fields

    private static readonly Logger m_logger = LogManager.GetCurrentClassLogger();
    private readonly Dictionary<PanelId, TabControl> m_tabControls;

    private readonly IntPtr m_mdiParentHwnd;
    private readonly ITabFormPresenterFactory m_presenterFactory;
    private readonly IWindowManagement m_windowManagement;
    private TabPage m_selectedTab;
    private ITabFormPresenter m_presenter;
    private readonly HashSet<string> m_collapsedTabs = new HashSet<string>();
    /// <summary>
    /// The callback runs on a thread-pool thread and saves the settings object it is given. An
    /// infinite due time and period keep it idle until SaveSplitterPosition arms it.
    /// </summary>
    private readonly System.Threading.Timer m_saveTimer = new System.Threading.Timer(settings => (settings as Properties.Settings)?.Save(), Properties.Settings.Default, Timeout.Infinite, Timeout.Infinite);

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Creates the handles of all three tab controls before any tab is added; the form's own handle
    /// and the presenter come later, in Shown.
    /// </summary>
    internal TabForm(IntPtr mdiParentHwnd, ITabFormPresenterFactory presenterFactory, IWindowManagement windowManagement) {
      InitializeComponent();

      m_mdiParentHwnd = mdiParentHwnd;
      m_presenterFactory = presenterFactory;
      m_windowManagement = windowManagement;

      m_tabControls = new Dictionary<PanelId, TabControl>() {
        { PanelId.Panel1, panel1Tabs }, { PanelId.Panel2, panel2Tabs }, { PanelId.SidePanel, sidePanelTabs }
      };

      // force TabControls to create their handle, otherwise we will run into a deadlock when adding TabPages on a background Thread.
      // see: https://stackoverflow.com/questions/85511/
      foreach (TabControl tabControl in m_tabControls.Values) {
        tabControl.Handle.ToString();
      }

      Shown += TabForm_Shown;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Gives the form's window handle to callers that manage it as a child window.
    /// </summary>
    public IntPtr GetFormHandle() {
      return Handle;
    }

    public bool TabExists(string key) {
      foreach (TabControl tc in m_tabControls.Values) {
        if (tc.TabPages.ContainsKey(key)) {
          return true;
        }
      }
      return false;
    }

    public void SelectTab(string key, bool topMost) {
      TabPage page = FindPage(key);
      // Does nothing for an unknown key or a page with no parent control.
      if (page == null || page.Parent == null) {
        return;
      }

      if (topMost) {
        foreach (TabControl tabControl in m_tabControls.Values) {
          foreach (TabPage otherPage in tabControl.TabPages) {
            if (otherPage.ForeColor != SystemColors.GrayText) {
              otherPage.ForeColor = SystemColors.GrayText;
              // if the non-active tab is selected, its headline doesn't change (GDI drawing bug)
              // so we need to invalidate the TabControls client rectangle. Refresh() does just that.
              otherPage.Parent?.Refresh();
            }
          }
        }

        // Exactly one page keeps ControlText; all others are grayed while topMost is set.
        page.ForeColor = SystemColors.ControlText;
        // same as before, but the active tab (TabPage.ForeColor changed back to default), wont be refreshed otherwise
        (page.Parent as TabControl)?.Refresh();
      }

      (page.Parent as TabControl).SelectedTab = page;
    }

    // get rectangle of a whole panel, not just TabPage area of TabControl
    public Rectangle GetPanelRect(string key) {
      // TabPage.Parent is the TabControl and its Parent is the panel. For a panel inside
      // splitContainer, the offset converts its position to form coordinates.
      var panel = FindPage(key)?.Parent.Parent;
      if (panel != null) {
        Rectangle r = new Rectangle(panel.Left, panel.Top, panel.Width, panel.Height);
        if (panel.Parent != this) {
          // Shifts nested panel coordinates by the parent's position so the rectangle is relative
          // to the form.
          r.Offset(panel.Parent.Left, panel.Parent.Top);
        }
        return r;
      }
      return new Rectangle();
    }

    public Rectangle GetTabRect(string key) {
      Control tabControl = FindPage(key)?.Parent;
      if (tabControl != null) {
        return new Rectangle(tabControl.Left, tabControl.Top, tabControl.Width, tabControl.Height);
      }
      return new Rectangle();
    }

    public void MoveTabToOtherView(string key) {
      var tabpage = FindPage(key);
      // Any page not in panel1Tabs goes to panel1Tabs, so a side panel tab also lands in panel 1.
      TabControl target = tabpage.Parent == panel1Tabs ? panel2Tabs : panel1Tabs;
      (tabpage.Parent as TabControl).TabPages.Remove(tabpage);
      target.TabPages.Add(tabpage);
    }

    public IEnumerable<string> Tabs(PanelId panel) {
      return m_tabControls[panel].TabPages.Cast<TabPage>().Select(tp => tp.Name);
    }

    public PanelId GetTabPanel(string key) {
      // Checks the panels in enum order and skips Undefined, so m_tabControls must have an entry
      // for every other defined value.
      foreach (var panel in (PanelId[])Enum.GetValues(typeof(PanelId))) {
        if (panel != PanelId.Undefined && m_tabControls[panel].TabPages.ContainsKey(key)) {
          return panel;
        }
      }

      return PanelId.Undefined;
    }

    // user experience is better with inserting new tabs immediately after the current one
    public bool CreateNewTab(string key, string text, PanelId panel) {
      if (FindPage(key) != null) {
        return false;
      }

      // While the split view is collapsed, Panel2 takes no new tabs, so they go to Panel1 instead.
      if (panel == PanelId.Panel2 && splitContainer.Panel2Collapsed) {
        panel = PanelId.Panel1;
      }

      int index = m_tabControls[panel].SelectedIndex + 1;
      // Tag stores the creation time of the page. Index is SelectedIndex + 1, so with no selection
      // (-1) the new tab goes to position 0.
      m_tabControls[panel].TabPages.Insert(index, new TabPage { Name = key, Text = text, ToolTipText = text, Tag = DateTime.Now });
      return true;
    }

    public void RemoveTab(string key) {
      foreach (TabControl tabControl in m_tabControls.Values) {
        tabControl.TabPages.RemoveByKey(key);
      }
    }

    public void ResizeForm(int width, int height) {
      Width = width; Height = height;
    }

    public void UpdateTabText(string key, string text) {
      TabPage tab = FindPage(key);
      if (tab == null) {
        return;
      }
      tab.Text = text;
      tab.ToolTipText = text;
    }

    public void RevertChanges() {
      RevertWindowStyle?.Invoke(this, new EventArgs());
    }
    #endregion Methods

    /// <summary>
    /// Applies the saved tab width and pin state, then builds the presenter and reparents the
    /// window. This needs the form handle, which exists once the form is shown.
    /// </summary>
    public void TabForm_Shown(object sender, EventArgs e) {
      var size = panel1Tabs.ItemSize;
      size.Width = Properties.Settings.Default.TabWidth;
      panel1Tabs.ItemSize = panel2Tabs.ItemSize = size;

      pinButton.CheckState = Properties.Settings.Default.AlwaysShowSidebar ? CheckState.Checked : CheckState.Unchecked;

      UpdateSidebar(true);

      // The sidebar gets its width before the presenter fits the windows into the views.
      sidePanel.Size = new Size(Properties.Settings.Default.SidebarWidth, sidePanel.Size.Height);

      m_presenter = m_presenterFactory.Create(this, m_mdiParentHwnd, m_windowManagement);

      m_windowManagement.MakeWindowChildWindow(Handle);

      // bug workaround: we can only set SplitterDistance after the form is shown and not when we created it.
      splitContainer.SplitterDistance = (int)(splitContainer.Width * (Properties.Settings.Default.ViewRatio / 100.0));
      // Hook the handler only after the initial distance is set; otherwise setting it would save
      // the value again.
      splitContainer.SplitterMoved += SaveSplitterPosition; // register after setting SplitterDistance to avoid triggering it at creation
    }

    private void TriggerEvent<T>(EventHandler<EventArgs<T>> eventToTrigger, T parameter) {
      eventToTrigger?.Invoke(this, new EventArgs<T>(parameter));
    }

    private void panelTabs_MouseClick(object sender, MouseEventArgs e) {
      TabControl clickedTabControl = sender as TabControl;
      if (clickedTabControl == null) {
        // null when clicking the scroll buttons
        return;
      }
      // Hit-test each tab header against the click point. m_selectedTab stays set for the context
      // menu handlers that follow.
      m_selectedTab = clickedTabControl.TabPages.OfType<TabPage>().Where((tb, idx) => clickedTabControl.GetTabRect(idx).Contains(e.Location)).FirstOrDefault();
      if (m_selectedTab == null) {
        // null when clicking the empty panel area
        return;
      }

      switch (e.Button) {
        case MouseButtons.Left:
          TriggerEvent(TabSelected, m_selectedTab.Name);
          break;
        case MouseButtons.Right:
          foreach (ToolStripItem item in tabContextMenuStrip.Items) {
            // Side panel tabs show only Close. Tabs in the two views show every item.
            item.Visible = (item == closeToolStripMenuItem) || m_selectedTab.Parent != sidePanelTabs;
          }
          tabContextMenuStrip.Show(clickedTabControl, e.Location);
          break;
      }

    }

    private void layoutSelectionPanel_LayoutChanged(object sender, EventArgs e) {
      // Read the ratio before Panel2Collapsed changes. While collapsed, CalculateCurrentViewRatio
      // falls back to the saved ViewRatio.
      double oldSplitterRatio = CalculateCurrentViewRatio();

      // Panel2 collapses for the Single layout and shows again for Horizontal and Vertical.
      splitContainer.Panel2Collapsed = layoutSelectionPanel.SelectedLayout == LayoutSelectionPanel.LayoutStyle.Single;
      switch (layoutSelectionPanel.SelectedLayout) {
        case LayoutSelectionPanel.LayoutStyle.Single:
          m_collapsedTabs.Clear();
          // Remember which tabs came from panel 2 so a later split layout can move them back.
          // Clear first, so only the latest collapse counts.
          m_collapsedTabs.UnionWith(panel2Tabs.TabPages.Cast<TabPage>().Select(tp => tp.Name));
          panel1Tabs.TabPages.AddRange(panel2Tabs.TabPages.Cast<TabPage>().ToArray());
          panel2Tabs.TabPages.Clear();
          TriggerEvent(PanelSizeChanged, PanelId.Panel1);
          break;
        case LayoutSelectionPanel.LayoutStyle.Horizontal:
          splitContainer.Orientation = Orientation.Horizontal;
          // Keep the same fraction when the orientation flips. Example: a ratio of 0.4 and a
          // height of 500 give a distance of 200.
          splitContainer.SplitterDistance = (int)(splitContainer.Height * oldSplitterRatio);
          break;
        case LayoutSelectionPanel.LayoutStyle.Vertical:
          splitContainer.Orientation = Orientation.Vertical;
          splitContainer.SplitterDistance = (int)(splitContainer.Width * oldSplitterRatio);
          break;
      }

      // restore tabs that we had to collapse when restoring the single panel view
      if (!splitContainer.Panel2Collapsed && m_collapsedTabs.Count > 0) {
        // ToArray takes a snapshot before the loop removes pages from panel1Tabs. Tabs closed
        // while collapsed are simply absent.
        var collapsedPages = panel1Tabs.TabPages.Cast<TabPage>().Where(tp => m_collapsedTabs.Contains(tp.Name)).ToArray();
        m_collapsedTabs.Clear();
        panel2Tabs.TabPages.AddRange(collapsedPages);
        foreach (var tp in collapsedPages) {
          panel1Tabs.TabPages.Remove(tp);
        }
      }
    }

    private double CalculateCurrentViewRatio() {
      double oldRatio = Properties.Settings.Default.ViewRatio / 100.0;
      // splitter isn't draggable anymore if not visible, so this must be 100%
      if (!splitContainer.Panel2Collapsed) {
        switch (splitContainer.Orientation) {
          case Orientation.Horizontal:
            oldRatio = (double)splitContainer.SplitterDistance / splitContainer.Height;
            break;
          case Orientation.Vertical:
            oldRatio = (double)splitContainer.SplitterDistance / splitContainer.Width;
            break;
        }
      }
      return oldRatio;
    }

    private void closeToolStripMenuItem_Click(object sender, EventArgs e) {
      TriggerEvent(CloseTab, m_selectedTab.Name);
    }

    private void SaveSplitterPosition(object sender, SplitterEventArgs e) {
      // ViewRatio is stored as a whole percentage. Example: a splitter distance of 330 in a width
      // of 1000 gives 0.33, which is saved as 33.
      Properties.Settings.Default.ViewRatio = (int)(CalculateCurrentViewRatio() * 100.0);
      Properties.Settings.Default.SidebarWidth = sidePanel.Width;
      // Settings.Default.Save() isn't immediate, so we must not try to save all those changes..
      m_saveTimer?.Change(5000, Timeout.Infinite);
    }

    private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e) {
      // after resizing a form via drag&drop on the splitter, data transfer can fail, so we signal the presenter to call UpdateWindowLocations() on its window mgr
      TriggerEvent(PanelSizeChanged, PanelId.Panel1 | PanelId.Panel2 | PanelId.SidePanel);
    }

    // the problem with manually resizing via dragging is that we don't know when the resize operation is finished because the splitters dragging state can't be queried (?),
    // but we don't want to update window data on each pixel the window moves (causing a NP somewhere)..
    private void TabForm_Resize(object sender, EventArgs e) {
      TriggerEvent(PanelSizeChanged, PanelId.Panel1 | PanelId.Panel2 | PanelId.SidePanel);
    }

    private void panelTabs_ControlAdded(object sender, ControlEventArgs e) {
      var tab = e?.Control as TabPage;
      if (tab == null) {
        return;
      }

      TriggerEvent(TabAdded, tab.Name);

      // ControlAdded is triggered before the presenter gets to drag delete the tab from the source
      if (sender == sidePanelTabs) {
        // Deferred through the message queue so TabCount is read after this add or move has
        // finished.
        this.BeginInvoke((Action)(() => UpdateSidebar()));
      }
    }

    private void sendToOtherViewToolStripMenuItem_Click(object sender, EventArgs e) {
      MoveTabToOtherView(m_selectedTab.Name);
    }

    private void panelTabs_ControlRemoved(object sender, ControlEventArgs e) {
      // Raised for every removal, including moves between views; TabAdded is then raised for the
      // target.
      TriggerEvent(TabRemoved, e.Control.Name);

      if (sender == sidePanelTabs) {
        this.BeginInvoke((Action)(() => UpdateSidebar()));
      }
    }

    private void panelTabs_TabPageClose(object sender, TabPageCloseEventArgs e) {
      TriggerEvent(CloseTab, e.Tab.Name);
    }

    private void UpdateSidebar(bool force = false) {
      // The sidebar shows whenever it has tabs, or when both Sidebar and AlwaysShowSidebar are
      // set.
      bool show = sidePanelTabs.TabCount > 0 || (Properties.Settings.Default.Sidebar && Properties.Settings.Default.AlwaysShowSidebar);
      // force makes the visibility and the notification apply even when nothing changed, as on the
      // first Shown.
      if (force || sidePanel.Visible != show || sidebarSplitter.Visible != show) {
        sidePanel.Visible = show;
        sidebarSplitter.Visible = show;
        // the panel sizes change according to the sidebar view, so we need to notify the presenter. Ok, thats not that good..
        TriggerEvent(PanelSizeChanged, PanelId.Panel1 | PanelId.Panel2 | PanelId.SidePanel);
      }
    }

    private TabPage FindPage(string key) {
      foreach (TabControl tabControl in m_tabControls.Values) {
        if (tabControl.TabPages.ContainsKey(key)) {
          return tabControl.TabPages[key];
        }
      }
      return null;
    }

    private void CloseAllButThis_Click(object sender, EventArgs e) {
      TriggerEvent(CloseAllButThisTab, m_selectedTab.Name);
    }

    private void sidePanelTabs_SizeChanged(object sender, EventArgs e) {
      // https://social.msdn.microsoft.com/Forums/en-US/83806d4e-f97a-4d52-ad76-8ef8fe4570ae/at-net-how-to-resize-tabpage-header-width-in-owner-drawn-mode-?forum=csharpgeneral
      TabControl tabControl = sender as TabControl;
      var tabSize = tabControl.ItemSize;
      tabSize.Width = tabControl.Width;
      // small changes to width might not trigger TabControl.OnLayout() properly because on an internal paint of the TabControl and sometimes lead to empty tab headers.
      if (Math.Abs(tabControl.ItemSize.Width - tabSize.Width) > 5) {
        tabControl.ItemSize = tabSize;
      }
    }

    private void pinButton_CheckedChanged(object sender, EventArgs e) {
      Properties.Settings.Default.AlwaysShowSidebar = (sender as CheckBox).Checked;
      UpdateSidebar();
    }

    void ITabForm.Show() {
      Show();
    }

    void ITabForm.Close() {
      Close();
    }

    protected override void Dispose(bool disposing) {
      // Logs the parent handle so each dispose can be traced to its host window.
      m_logger.Info("Dispose({0}) form {1}", disposing, m_mdiParentHwnd);
      if (disposing) {
        // Disposed first so that no presenter handler runs against controls that are being torn
        // down.
        m_presenter?.Dispose(); // unregisters from events
        components?.Dispose();
        m_saveTimer?.Dispose();
      }
      base.Dispose(disposing);
    }

    protected override CreateParams CreateParams {
      get {
        CreateParams cp = base.CreateParams;
        // WS_EX_NOACTIVATE.
        cp.ExStyle |= 0x08000000;  // this prevents the window from stealing focus when clicking or alt-tabbing, can't be set with FormBorderStyle = None. Also requires calling ApplyFormBorderChanges() in window management code
        return cp;
      }
    }
  }
}
