namespace XJPowerPoint
{
    public class LoginForm : FormXJBase
    {
        public delegate void loginDelegate(string imagePath, string member_name);
        public string msg;
        public LoginForm(loginDelegate callback) { }
    }
}
