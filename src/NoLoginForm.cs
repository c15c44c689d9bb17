namespace XJPowerPoint
{
    public class NoLoginForm : FormXJBase
    {
        public string msg;
        public NoLoginForm(LoginForm.loginDelegate callback) { }
    }
}
