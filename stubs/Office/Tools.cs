// Stand-in for the VSTO runtime (Microsoft.Office.Tools and
// Microsoft.VisualStudio.Tools.Applications.Runtime): only what ThisAddIn and the host example
// call. The host plays the runtime's part through IStartup.
using System;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
        }
    }

    /// <summary>
    /// What the runtime calls on an add-in, in this order: Initialize, InitializeDataBindings,
    /// FinishInitialization, then CreateRibbonObjects; OnShutdown when the host ends.
    /// </summary>
    public interface IStartup
    {
        void Initialize();
        void InitializeDataBindings();
        void FinishInitialization();
        IRibbonExtension[] CreateRibbonObjects();
        void OnShutdown();
    }
}

namespace Microsoft.Office.Tools
{
    public class Factory
    {
        public RibbonFactory GetRibbonFactory()
        {
            return new RibbonFactory();
        }

        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(object host, object hostItem, string primaryCookie, string identifier, object containerComponent)
        {
            return new CustomTaskPaneCollection();
        }
    }

    /// <summary>
    /// No cached data in this stand-in: the add-in's DataHost is null.
    /// </summary>
    public class DataHost
    {
        public bool IsCacheInitialized
        {
            get { return false; }
        }

        public void FillCachedData(object hostItem) { }
        public void StartCaching(object hostItem, string memberName) { }
        public void StopCaching(object hostItem, string memberName) { }
        public bool IsCached(object hostItem, string memberName) { return false; }
        public bool NeedsFill(object hostItem, string memberName) { return false; }
    }

    public class AddInBase : System.ComponentModel.Component, Microsoft.VisualStudio.Tools.Applications.Runtime.IStartup
    {
        private readonly IServiceProvider serviceProvider;

        public AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected DataHost DataHost
        {
            get { return null; }
        }

        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)serviceProvider.GetService(type);
        }

        protected virtual void Initialize() { }
        protected virtual void FinishInitialization() { }
        protected virtual void InitializeDataBindings() { }

        protected virtual void OnStartup()
        {
            if (Startup != null)
            {
                Startup(this, EventArgs.Empty);
            }
        }

        protected virtual void OnShutdown()
        {
            if (Shutdown != null)
            {
                Shutdown(this, EventArgs.Empty);
            }
        }

        protected virtual IRibbonExtension[] CreateRibbonObjects()
        {
            return new IRibbonExtension[0];
        }

        public void BeginInit() { }
        public void EndInit() { }

        void Microsoft.VisualStudio.Tools.Applications.Runtime.IStartup.Initialize() { Initialize(); }
        void Microsoft.VisualStudio.Tools.Applications.Runtime.IStartup.InitializeDataBindings() { InitializeDataBindings(); }
        void Microsoft.VisualStudio.Tools.Applications.Runtime.IStartup.FinishInitialization() { FinishInitialization(); }
        IRibbonExtension[] Microsoft.VisualStudio.Tools.Applications.Runtime.IStartup.CreateRibbonObjects() { return CreateRibbonObjects(); }
        void Microsoft.VisualStudio.Tools.Applications.Runtime.IStartup.OnShutdown() { OnShutdown(); }
    }

    public class CustomTaskPane
    {
        public int Width { get; set; }
        public bool Visible { get; set; }
    }

    public class CustomTaskPaneCollection : IDisposable
    {
        /// <summary>
        /// In VSTO, Add places the user control in a task pane in the Office window under the given
        /// title. This stub drops both arguments and returns a bare pane whose Width and Visible
        /// only store values and show nothing.
        /// </summary>
        public CustomTaskPane Add(UserControl control, string title)
        {
            return new CustomTaskPane();
        }

        public void BeginInit() { }
        public void EndInit() { }
        public void Dispose() { }
    }
}
