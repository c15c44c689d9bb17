namespace XJPowerPoint
{
    public class FormMobileRecording : FormXJBase
    {
        public FormMobileRecording(string recordingPath, string msg, string title) { }
    }
}
