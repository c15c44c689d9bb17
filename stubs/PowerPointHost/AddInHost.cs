// Stand-in for the VSTO runtime's loading of an add-in, as the host example (PowerPoint's part)
// does it: construct the add-in with the factory and a service provider that hands out the
// Application, run its start-up, and take its ribbons.
using System;
using System.Collections.Generic;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace PowerPointHost
{
    public class AddInHost : IServiceProvider
    {
        private readonly PowerPoint.Application app;
        private IStartup addIn;

        public AddInHost(PowerPoint.Application app)
        {
            this.app = app;
            Ribbons = new List<RibbonBase>();
        }

        public List<RibbonBase> Ribbons { get; private set; }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(PowerPoint.Application) ? app : null;
        }

        /// <summary>
        /// Initialize, InitializeDataBindings, FinishInitialization (which raises Startup), then
        /// the ribbons; the host raises their Load once it shows them.
        /// </summary>
        public void Load()
        {
            addIn = new XJPowerPoint.ThisAddIn(new Factory(), this);
            addIn.Initialize();
            addIn.InitializeDataBindings();
            addIn.FinishInitialization();
            foreach (IRibbonExtension r in addIn.CreateRibbonObjects())
            {
                Ribbons.Add((RibbonBase)r);
            }
        }

        public void Shutdown()
        {
            addIn.OnShutdown();
        }
    }
}
