using System;
using System.IO;
using System.Windows.Forms;

namespace Desktop
{
    /// <summary>
    /// Starts the stand-ins and the program in one process, so that the program's user32 calls act
    /// on real windows: in a new AppDomain with the program's own folder and config it registers
    /// the stand-in user32, opens a stand-in MDI main window and runs Tabs4MDI.exe on this thread.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string program = Path.GetFullPath(args[0]);
            AppDomainSetup setup = new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(program),
                ConfigurationFile = program + ".config"
            };
            AppDomain domain = AppDomain.CreateDomain("Tabs4MDI", null, setup);
            Launcher launcher = (Launcher)domain.CreateInstanceFromAndUnwrap(typeof(Launcher).Assembly.Location, typeof(Launcher).FullName);
            launcher.Run(program);
        }
    }

    public class Launcher : MarshalByRefObject
    {
        public void Run(string program)
        {
            User32.Register();
            MdiMainForm main = new MdiMainForm();
            main.Show();
            AppDomain.CurrentDomain.ExecuteAssembly(program);
            // The stand-in MDI program outlives Tabs4MDI, as a program of its own would.
            if (!main.IsDisposed)
                Application.Run(main);
        }
    }
}
