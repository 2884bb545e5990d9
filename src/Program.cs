using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NLog;

namespace Tabs4MDI
{
    /// <summary>
    /// Single-instance entry point. Logs start and stop and logs unhandled exceptions instead of
    /// letting them end the process silently.
    /// </summary>
    static class Program
    {
        static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Only allow 1 instance of the application running at a time
            bool created;
            // The mutex is held for the whole run because the using block only ends after
            // Application.Run returns. Disposing it earlier would let a second copy start.
            using (var mutex = new Mutex(true, "Tabs4MDI-91FFAB3B-E8C8-4E8B-9003-A66DED1AFF9F", out created))
            {
                // When created is false another process already owns the named mutex. This copy
                // exits before any window or hook is set up.
                if (!created)
                {
                    logger.Info("Tabs4MDI already running - stopping this instance.");
                    return; // already exists
                }

                logger.Info("Starting Tabs4MDI {0}", Assembly.GetEntryAssembly().GetName().Version);

                // Handlers are only hooked without a debugger, so under a debugger exceptions
                // still break into it.
                if (!System.Diagnostics.Debugger.IsAttached)
                {
                    // Just swallow any exception that occur and let user carry on
                    AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                    Application.ThreadException += Application_ThreadException;
                }

                // Upgrade carries user settings such as tab widths and title patterns over from a
                // previous build's config. Without it a new build starts again from the defaults.
                // It runs once a build, so later starts keep the changes made in this build.
                if (Properties.Settings.Default.UpgradeRequired)
                {
                    Properties.Settings.Default.Upgrade();
                    Properties.Settings.Default.UpgradeRequired = false;
                    Properties.Settings.Default.Save();
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Runs the message loop until the application context exits. The stop log below
                // only runs after that.
                Application.Run(new Tabs4MDIApplicationContext(new WindowManagement(), new TabFormPresenterFactory(), new TabFormFactory()));

                logger.Info("Stopping application");
            }
        }
        static private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            logger.Fatal(e.Exception, "ThreadException: ");
        }

        static private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object. The cast assumes a managed Exception was thrown.
            logger.Fatal((Exception)e.ExceptionObject, "UnhandledException: ");
        }
    }
}
