namespace XJPowerPoint
{
    public class FormAddDoc : FormXJBase
    {
        public bool isSave;
        public FormAddDoc() { }
    }
}
