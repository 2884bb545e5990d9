namespace Tabs4MDI {
  internal partial class TabForm {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.SplitContainer splitContainer;
    private ExtendedTabControl panel1Tabs;
    private ExtendedTabControl panel2Tabs;
    private System.Windows.Forms.ContextMenuStrip tabContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem sendToOtherViewToolStripMenuItem;
    private System.Windows.Forms.Panel sidePanel;
    private System.Windows.Forms.Splitter sidebarSplitter;
    private ExtendedTabControl sidePanelTabs;
    private System.Windows.Forms.ToolStripMenuItem CloseAllButThis;
    private LayoutSelectionPanel layoutSelectionPanel;
    private System.Windows.Forms.Panel pinButtonPanel;
    private PinButton pinButton;

    #region Windows Form Designer generated code

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.panel1Tabs = new ExtendedTabControl();
      this.layoutSelectionPanel = new LayoutSelectionPanel();
      this.panel2Tabs = new ExtendedTabControl();
      this.tabContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.CloseAllButThis = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.sendToOtherViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sidePanel = new System.Windows.Forms.Panel();
      this.pinButtonPanel = new System.Windows.Forms.Panel();
      this.pinButton = new PinButton();
      this.sidePanelTabs = new ExtendedTabControl();
      this.sidebarSplitter = new System.Windows.Forms.Splitter();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.tabContextMenuStrip.SuspendLayout();
      this.sidePanel.SuspendLayout();
      this.pinButtonPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer
      // 
      this.splitContainer.BackColor = System.Drawing.Color.Black;
      this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer.Location = new System.Drawing.Point(303, 0);
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.BackColor = System.Drawing.Color.Lime;
      this.splitContainer.Panel1.Controls.Add(this.panel1Tabs);
      this.splitContainer.Panel1.Controls.Add(this.layoutSelectionPanel);
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.BackColor = System.Drawing.Color.Lime;
      this.splitContainer.Panel2.Controls.Add(this.panel2Tabs);
      this.splitContainer.Size = new System.Drawing.Size(220, 326);
      this.splitContainer.SplitterDistance = 110;
      this.splitContainer.SplitterWidth = 3;
      this.splitContainer.TabIndex = 2;
      this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
      // 
      // panel1Tabs
      // 
      this.panel1Tabs.AllowDrop = true;
      this.panel1Tabs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.panel1Tabs.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
      this.panel1Tabs.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
      this.panel1Tabs.ItemSize = new System.Drawing.Size(140, 32);
      this.panel1Tabs.Location = new System.Drawing.Point(0, 0);
      this.panel1Tabs.Margin = new System.Windows.Forms.Padding(0);
      this.panel1Tabs.Name = "panel1Tabs";
      this.panel1Tabs.Padding = new System.Drawing.Point(0, 0);
      this.panel1Tabs.SelectedIndex = 0;
      this.panel1Tabs.ShowToolTips = true;
      this.panel1Tabs.Size = new System.Drawing.Size(35, 32);
      this.panel1Tabs.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
      this.panel1Tabs.TabIndex = 2;
      this.panel1Tabs.TabPageClose += new TabPageCloseEventHandler(this.panelTabs_TabPageClose);
      this.panel1Tabs.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.panelTabs_ControlAdded);
      this.panel1Tabs.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.panelTabs_ControlRemoved);
      this.panel1Tabs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelTabs_MouseClick);
      // 
      // layoutSelectionPanel
      // 
      this.layoutSelectionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.layoutSelectionPanel.BackColor = System.Drawing.SystemColors.Control;
      this.layoutSelectionPanel.Location = new System.Drawing.Point(35, 0);
      this.layoutSelectionPanel.Name = "layoutSelectionPanel";
      this.layoutSelectionPanel.SelectedLayout = LayoutSelectionPanel.LayoutStyle.Vertical;
      this.layoutSelectionPanel.Size = new System.Drawing.Size(75, 32);
      this.layoutSelectionPanel.TabIndex = 6;
      this.layoutSelectionPanel.LayoutChanged += new LayoutSelectionPanel.LayoutChangedEventHandler(this.layoutSelectionPanel_LayoutChanged);
      // 
      // panel2Tabs
      // 
      this.panel2Tabs.AllowDrop = true;
      this.panel2Tabs.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
      this.panel2Tabs.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel2Tabs.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
      this.panel2Tabs.ItemSize = new System.Drawing.Size(140, 32);
      this.panel2Tabs.Location = new System.Drawing.Point(0, 0);
      this.panel2Tabs.Margin = new System.Windows.Forms.Padding(0);
      this.panel2Tabs.Name = "panel2Tabs";
      this.panel2Tabs.Padding = new System.Drawing.Point(0, 0);
      this.panel2Tabs.SelectedIndex = 0;
      this.panel2Tabs.ShowToolTips = true;
      this.panel2Tabs.Size = new System.Drawing.Size(107, 32);
      this.panel2Tabs.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
      this.panel2Tabs.TabIndex = 3;
      this.panel2Tabs.TabPageClose += new TabPageCloseEventHandler(this.panelTabs_TabPageClose);
      this.panel2Tabs.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.panelTabs_ControlAdded);
      this.panel2Tabs.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.panelTabs_ControlRemoved);
      this.panel2Tabs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelTabs_MouseClick);
      // 
      // tabContextMenuStrip
      // 
      this.tabContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeToolStripMenuItem,
            this.CloseAllButThis,
            this.toolStripMenuItem1,
            this.sendToOtherViewToolStripMenuItem});
      this.tabContextMenuStrip.Name = "tabContextMenuStrip";
      this.tabContextMenuStrip.Size = new System.Drawing.Size(178, 76);
      // 
      // closeToolStripMenuItem
      // 
      this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
      this.closeToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
      this.closeToolStripMenuItem.Text = "Close";
      this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
      // 
      // CloseAllButThis
      // 
      this.CloseAllButThis.Name = "CloseAllButThis";
      this.CloseAllButThis.Size = new System.Drawing.Size(177, 22);
      this.CloseAllButThis.Text = "Close All But This";
      this.CloseAllButThis.Click += new System.EventHandler(this.CloseAllButThis_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(174, 6);
      // 
      // sendToOtherViewToolStripMenuItem
      // 
      this.sendToOtherViewToolStripMenuItem.Name = "sendToOtherViewToolStripMenuItem";
      this.sendToOtherViewToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
      this.sendToOtherViewToolStripMenuItem.Text = "Send To Other View";
      this.sendToOtherViewToolStripMenuItem.Click += new System.EventHandler(this.sendToOtherViewToolStripMenuItem_Click);
      // 
      // sidePanel
      // 
      this.sidePanel.BackColor = System.Drawing.Color.Lime;
      this.sidePanel.Controls.Add(this.pinButtonPanel);
      this.sidePanel.Controls.Add(this.sidePanelTabs);
      this.sidePanel.Dock = System.Windows.Forms.DockStyle.Left;
      this.sidePanel.Location = new System.Drawing.Point(0, 0);
      this.sidePanel.Name = "sidePanel";
      this.sidePanel.Size = new System.Drawing.Size(300, 326);
      this.sidePanel.TabIndex = 3;
      // 
      // pinButtonPanel
      // 
      this.pinButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.pinButtonPanel.BackColor = System.Drawing.SystemColors.Control;
      this.pinButtonPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pinButtonPanel.Controls.Add(this.pinButton);
      this.pinButtonPanel.Location = new System.Drawing.Point(275, 0);
      this.pinButtonPanel.Name = "pinButtonPanel";
      this.pinButtonPanel.Size = new System.Drawing.Size(25, 32);
      this.pinButtonPanel.TabIndex = 7;
      // 
      // pinButton
      // 
      this.pinButton.Appearance = System.Windows.Forms.Appearance.Button;
      this.pinButton.Font = new System.Drawing.Font("Segoe UI Symbol", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.pinButton.Location = new System.Drawing.Point(0, 2);
      this.pinButton.Name = "pinButton";
      this.pinButton.Size = new System.Drawing.Size(25, 25);
      this.pinButton.TabIndex = 7;
      this.pinButton.UseVisualStyleBackColor = true;
      this.pinButton.CheckedChanged += new System.EventHandler(this.pinButton_CheckedChanged);
      // 
      // sidePanelTabs
      // 
      this.sidePanelTabs.AllowDrop = true;
      this.sidePanelTabs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.sidePanelTabs.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
      this.sidePanelTabs.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
      this.sidePanelTabs.ItemSize = new System.Drawing.Size(0, 32);
      this.sidePanelTabs.Location = new System.Drawing.Point(0, 0);
      this.sidePanelTabs.Margin = new System.Windows.Forms.Padding(0);
      this.sidePanelTabs.Name = "sidePanelTabs";
      this.sidePanelTabs.Padding = new System.Drawing.Point(0, 0);
      this.sidePanelTabs.SelectedIndex = 0;
      this.sidePanelTabs.ShowToolTips = true;
      this.sidePanelTabs.Size = new System.Drawing.Size(275, 32);
      this.sidePanelTabs.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
      this.sidePanelTabs.TabIndex = 5;
      this.sidePanelTabs.TabPageClose += new TabPageCloseEventHandler(this.panelTabs_TabPageClose);
      this.sidePanelTabs.SizeChanged += new System.EventHandler(this.sidePanelTabs_SizeChanged);
      this.sidePanelTabs.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.panelTabs_ControlAdded);
      this.sidePanelTabs.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.panelTabs_ControlRemoved);
      this.sidePanelTabs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelTabs_MouseClick);
      // 
      // sidebarSplitter
      // 
      this.sidebarSplitter.BackColor = System.Drawing.Color.Black;
      this.sidebarSplitter.Location = new System.Drawing.Point(300, 0);
      this.sidebarSplitter.Name = "sidebarSplitter";
      this.sidebarSplitter.Size = new System.Drawing.Size(3, 326);
      this.sidebarSplitter.TabIndex = 4;
      this.sidebarSplitter.TabStop = false;
      this.sidebarSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
      // 
      // TabForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Lime;
      this.ClientSize = new System.Drawing.Size(523, 326);
      this.Controls.Add(this.splitContainer);
      this.Controls.Add(this.sidebarSplitter);
      this.Controls.Add(this.sidePanel);
      this.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "TabForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "TabForm";
      this.TransparencyKey = System.Drawing.Color.Lime;
      this.Resize += new System.EventHandler(this.TabForm_Resize);
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
      this.splitContainer.ResumeLayout(false);
      this.tabContextMenuStrip.ResumeLayout(false);
      this.sidePanel.ResumeLayout(false);
      this.pinButtonPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
