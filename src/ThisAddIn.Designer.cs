namespace XJPowerPoint
{
    public sealed partial class ThisAddIn
    {
        [System.Diagnostics.DebuggerNonUserCode]
        public ThisAddIn(global::Microsoft.Office.Tools.Factory factory, global::System.IServiceProvider serviceProvider) :
                base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Globals.Factory = factory;
        }

        protected override global::Microsoft.Office.Tools.Ribbon.IRibbonExtension[] CreateRibbonObjects()
        {
            return new global::Microsoft.Office.Tools.Ribbon.IRibbonExtension[] { new RibbonXJ() };
        }
    }

    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn { get; set; }

        internal static global::Microsoft.Office.Tools.Factory Factory { get; set; }
    }
}
