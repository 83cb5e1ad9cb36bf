/*
 * Calls LoginUser.Login with the right password, a wrong one and each field empty. Every message
 * it reports through the callback goes into one list that is never cleared, so the last assertion
 * checks the messages of all calls in order.
 */
using System.Collections.Generic;
using AncestryExporter.Tests;
using Xunit;

namespace FamilyTree.Tests
{
    /// <summary>
    /// The login window's rule against the server stand-in's user 13800000001 / jiapu123.
    /// </summary>
    public class LoginTests : IClassFixture<GenealogyServerFixture>
    {
        public LoginTests(GenealogyServerFixture server)
        {
        }

        [Fact]
        public void LoginFillsTheUserOrShowsWhyNot()
        {
            var messages = new List<string>();

            LoginUser user = LoginUser.Login("13800000001", "jiapu123", messages.Add).Result;
            Assert.Empty(messages);
            // For this account, Realname is expected to equal the phone number.
            Assert.Equal(10001, user.uid);
            Assert.Equal("13800000001", user.Mobilephone);
            Assert.Equal("13800000001", user.Realname);

            Assert.Null(LoginUser.Login("13800000001", "wrong", messages.Add).Result);
            // A wrong password gives a null user and exactly one message.
            Assert.Equal(new[] { "密码错误" }, messages);

            // refused before the server is asked: it would answer 缺少参数
            Assert.Null(LoginUser.Login("", "jiapu123", messages.Add).Result);
            Assert.Null(LoginUser.Login("13800000001", "", messages.Add).Result);
            Assert.Equal(new[] { "密码错误", "温馨提示：手机号不能为空，请输入！", "温馨提示：密码不能为空，请输入！" }, messages);
        }
    }
}
