namespace XJPowerPoint
{
    public class FormShowQRCode : FormXJBase
    {
        public FormShowQRCode(string qrPath, string recordingPath) { }
    }
}
