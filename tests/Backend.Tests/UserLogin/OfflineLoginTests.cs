using System;
using UserLogin;
using Xunit;

namespace Backend.Tests.UserLogin
{
    [Collection("LoginUsers file")] // online logins in WebServicesTests save the same file
    public class OfflineLoginTests
    {
        [Fact]
        public void SavedUserLogsInOfflineAndAWrongPasswordFails()
        {
            string account = "user" + Guid.NewGuid().ToString("N");
            OfflineLoginUtils.saveUserLoginInfo(new OfflineLoginInfo(new LoginInfo(null, account, "42", "1"), "p@ss word"));
            OfflineLoginUtils.Init(); // read back from the encrypted file

            object error;
            OfflineLoginInfo info = OfflineLoginUtils.OfflineLogin(null, "5", "p@ss word", account, "1.0", out error);
            Assert.Null(error);
            LoginInfo login = new LoginInfo(info);
            Assert.True(login.IsLoginSuccess);
            Assert.Equal(account, login.UserInfo.username);
            Assert.Equal("42", login.UserInfo.operuserid);

            Assert.Null(OfflineLoginUtils.OfflineLogin(null, "5", "wrong", account, "1.0", out error));
            Assert.NotNull(error);

            // XML's own characters in a password read back as they were saved.
            OfflineLoginUtils.saveUserLoginInfo(new OfflineLoginInfo(new LoginInfo(null, account + "x", "43", "1"), "a&b<c>"));
            OfflineLoginUtils.Init();
            Assert.NotNull(OfflineLoginUtils.OfflineLogin(null, "5", "a&b<c>", account + "x", "1.0", out error));
        }
    }
}
