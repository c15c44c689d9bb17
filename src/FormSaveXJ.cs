namespace XJPowerPoint
{
    public class FormSaveXJ : FormXJBase
    {
        public FormSaveXJ() { }
    }
}
