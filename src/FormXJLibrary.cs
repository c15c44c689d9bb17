namespace XJPowerPoint
{
    public class FormXJLibrary : FormXJBase
    {
        public FormXJLibrary() { }
    }
}
