namespace XJPowerPoint
{
    public class FormSelEnterprise : FormXJBase
    {
        public FormSelEnterprise() { }
    }
}
