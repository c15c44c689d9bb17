// Stand-in for PowerPoint itself (the host example): starts the Application stand-in, loads the
// add-in and shows the window; a file named on the command line is opened at start.
using System;
using System.Windows.Forms;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace PowerPointHost
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Under Mono a blocking web request on the UI thread (the add-in's XJApi.callApi) would
            // finish through a continuation posted to this context, which that thread never runs.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            PowerPoint.Application app = new PowerPoint.Application();
            AddInHost host = new AddInHost(app);
            host.Load();
            Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                MessageBox.Show(e.Exception.Message, "PowerPoint: add-in error");
            };
            HostWindow window = new HostWindow(app, host);
            if (args.Length > 0)
            {
                window.Shown += delegate { window.Open(args[0]); };
            }
            Application.Run(window);
        }
    }
}
