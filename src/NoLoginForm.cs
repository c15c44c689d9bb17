/*
 * Same login dialog and callback as LoginForm; only its inherited title reads 请先登录.
 */
namespace XJPowerPoint
{
    /// <summary>
    /// 需要登录的操作在未登录时弹出的登录框。
    /// </summary>
    public class NoLoginForm : LoginForm
    {
        public NoLoginForm(loginDelegate callback)
            : base(callback)
        {
            labelTitle.Text = "请先登录";
        }
    }
}
