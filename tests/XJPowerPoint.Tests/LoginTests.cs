/*
 * Exercises login through the ribbon and directly through XJApi. loginThroughRibbon sets waiting
 * answers for LoginForm and FormSelEnterprise before invoking login_btn, since OnUI waits for the
 * handler and the login leads on to the enterprise choice. The tests then read the current
 * record's login data, the LOGIN_MEMBERS document property and the ribbon's login controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace XJPowerPoint.Tests
{
    /// <summary>
    /// 登录, choosing an enterprise and 退出登录, through the ribbon's own buttons.
    /// </summary>
    [Collection("AddIn")]
    public class LoginTests
    {
        private readonly AddInFixture f;

        public LoginTests(AddInFixture fixture)
        {
            f = fixture;
        }

        private void loginThroughRibbon(string enterprise)
        {
            Func<bool> loggedIn = AddInFixture.Answer<LoginForm>(form =>
            {
                TextBox[] boxes = AddInFixture.All<TextBox>(form);
                // The phone and password boxes are told apart by UseSystemPasswordChar; each must
                // match exactly one TextBox.
                boxes.Single(b => !b.UseSystemPasswordChar).Text = "13800000001";
                boxes.Single(b => b.UseSystemPasswordChar).Text = "123456";
                AddInFixture.Press(form, "登录");
            });
            Func<bool> chosen = AddInFixture.Answer<FormSelEnterprise>(form =>
            {
                // null closes the chooser without picking, which leaves the belong id empty.
                if (enterprise == null)
                {
                    AddInFixture.Press(form, null);
                    return;
                }
                // An enterprise row is found as its label's parent, and Control.OnClick is raised
                // on it by reflection because the row is not a Button that PerformClick could
                // press.
                Control row = AddInFixture.All<Label>(form).Single(l => l.Text == enterprise).Parent;
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(row, new object[] { EventArgs.Empty });
            });
            f.OnUI(() => typeof(RibbonXJ).GetMethod("login_btn", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f.Ribbon, new object[] { null, null }));
            Assert.True(loggedIn());
            Assert.True(chosen());
        }

        [Fact]
        public void LoginRegistersTheMemberAndLogoutBringsBackTheButton()
        {
            f.OpenNew();
            f.Logout();

            loginThroughRibbon(null);

            Assert.Equal("1", XJInfo.current().loginInfo.member_id);
            Assert.True(Utils.isEmpty(XJInfo.current().loginInfo.belong_id));
            // Member 1 must appear in the comma-separated LOGIN_MEMBERS property.
            Assert.Contains("1", OfficeSaver.ReadDocumentProperty("LOGIN_MEMBERS").Split(','));
            Assert.Equal("张老师", f.Ribbon.menuLogin.Label);
            Assert.True(f.Ribbon.menuLogin.Visible);
            Assert.False(f.Ribbon.btnLogin.Visible);

            typeof(RibbonXJ).GetMethod("buttonLoginout_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f.Ribbon, new object[] { null, null });

            Assert.False(XJInfo.current().loginInfo.isLogin());
            Assert.True(f.Ribbon.btnLogin.Visible);
        }

        [Fact]
        public void ChosenEnterpriseIsCarriedIntoLaterCalls()
        {
            f.OpenNew();
            f.Logout();

            loginThroughRibbon("示例学院");

            Assert.Equal("1001", XJInfo.current().loginInfo.belong_id);
            Dictionary<string, string> classes;
            Assert.True(XJApi.getTalkclasses(out classes));
            Dictionary<string, string> own;
            f.Login();
            Assert.True(XJApi.getTalkclasses(out own));
            // Class lists fetched under the enterprise and under the plain login must differ,
            // which shows the belong id reaches later calls.
            Assert.NotEqual(own.Keys.OrderBy(k => k), classes.Keys.OrderBy(k => k));
        }

        [Fact]
        public void SwitchingAccountsSavesPendingChangesUnderTheOldAccount()
        {
            f.OpenNew();
            f.Login();
            XJInfo cur = XJInfo.current();
            cur.title = "旧账号的课程";
            Assert.True(XJApi.saveXJInfo(cur, false));
            // The saved title is stored, then a different title is left pending with needSaveLocal
            // set before the switch.
            cur.save();
            cur.title = "未保存的标题";
            cur.needSaveLocal = true;

            f.Login("13800000002");

            // After the switch, title1 holds the pending title, no talk_id2 exists, and the new
            // current record has no course.
            Assert.Equal("未保存的标题", OfficeSaver.ReadDocumentProperty("title1"));
            Assert.Null(OfficeSaver.ReadDocumentProperty("talk_id2"));
            Assert.False(XJInfo.current().isCreateXJ());
        }

        [Fact]
        public void WrongPasswordIsRefusedWithTheServersMessage()
        {
            f.OpenNew();
            f.Logout();

            XJApi.LoginData data;
            Assert.False(XJApi.login("13800000001", "654321", out data, false));

            // The server's refusal text comes back in data.msg, and the current record stays
            // logged out.
            Assert.Equal("账号或密码错误", data.msg);
            Assert.False(data.isLogin());
            Assert.False(XJInfo.current().loginInfo.isLogin());
        }
    }
}
