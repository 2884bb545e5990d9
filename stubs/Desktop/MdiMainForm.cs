using System;
using System.Drawing;
using System.Windows.Forms;

namespace Desktop
{
    /// <summary>
    /// Stand-in for the MDI program that Tabs4MDI attaches to: a main window whose title the
    /// default WindowTitleRegex matches, with an MDI client that holds captioned child windows.
    /// </summary>
    public class MdiMainForm : Form
    {
        int documents;

        public MdiMainForm()
        {
            Text = "Microsoft Dynamics NAV Classic";
            StartPosition = FormStartPosition.Manual;
            Bounds = new Rectangle(0, 0, 1200, 760);
            Client = new MDIClient { Dock = DockStyle.Fill, BackColor = SystemColors.AppWorkspace };

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("New Session", null, (sender, e) => new MdiMainForm().Show());
            file.DropDownItems.Add("Exit", null, (sender, e) => Close());
            ToolStripMenuItem window = new ToolStripMenuItem("Window");
            window.DropDownItems.Add("New", null, (sender, e) => NewDocument());
            window.DropDownItems.Add("New Properties", null, (sender, e) => NewProperties());
            menu.Items.AddRange(new ToolStripItem[] { file, window });

            Controls.Add(Client);
            Controls.Add(menu);
            MainMenuStrip = menu;

            NewDocument();
            NewProperties();
        }

        public MDIClient Client { get; private set; }

        /// <summary>
        /// Opens the child "Document N" for the next N.
        /// </summary>
        public Form NewDocument()
        {
            return NewChild("Document " + ++documents);
        }

        /// <summary>
        /// Opens the child "Document N - Properties" for the newest document.
        /// </summary>
        public Form NewProperties()
        {
            return NewChild("Document " + documents + " - Properties");
        }

        Form NewChild(string title)
        {
            int offset = 20 * Client.Controls.Count;
            MdiChildForm child = new MdiChildForm { Text = title, TopLevel = false, Bounds = new Rectangle(offset, offset, 320, 220) };
            Client.Controls.Add(child);
            child.BringToFront();
            child.Show();
            return child;
        }
    }

    /// <summary>
    /// The stand-in MDI program's client area.
    /// </summary>
    public class MDIClient : Panel
    {
    }

    /// <summary>
    /// A child window of the stand-in MDI program: a text box holding its title, which renames it.
    /// </summary>
    public class MdiChildForm : Form
    {
        public MdiChildForm()
        {
            TextBox title = new TextBox { Dock = DockStyle.Top };
            title.TextChanged += (sender, e) => Text = title.Text;
            TextChanged += (sender, e) => title.Text = Text;
            Controls.Add(title);
        }
    }
}
