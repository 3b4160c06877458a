/*
 * Checks the login screen with a fresh browser per test: the form renders, short user names and
 * passwords get separate alerts, and Landing redirects to Login without a session. Logging out
 * ends the session, and a wrong password keeps the user on Login.
 */
using Xunit;

namespace PelneTo.Tests;

[Collection("app")]
public class LoginTests(AppFixture app)
{
    [Fact]
    public void LoginPageRendersItsForm()
    {
        var page = app.NewBrowser().Get("Login.aspx");
        Assert.Equal(200, page.Status);
        Assert.NotNull(page.Doc.GetElementById("tb_UserName"));
        Assert.NotNull(page.Doc.GetElementById("btn_LogIn"));
    }

    [Fact]
    public void EmptyUserNameThenEmptyPasswordAreRefused()
    {
        var browser = app.NewBrowser();
        // The user name is refused first. The second post reuses the returned page with a valid
        // name and an empty password.
        var page = browser.LogIn("", "x");
        Assert.Equal("Error: User Name not long enough.", page.Alert);
        page = browser.Post(page, "btn_LogIn", new() { ["tb_UserName"] = "admin", ["tb_Password"] = "" });
        Assert.Equal("Error: Password not long enough.", page.Alert);
    }

    [Fact]
    public void LandingWithoutSessionSendsToLogin()
    {
        var page = app.NewBrowser().Get("Landing.aspx");
        Assert.EndsWith("/Screens/Login.aspx", page.Url.AbsolutePath);
    }

    [Fact]
    public void AdminLogsInAndLogsOut()
    {
        var browser = app.NewBrowser();
        var page = browser.LogIn();
        Assert.EndsWith("/Screens/Landing.aspx", page.Url.AbsolutePath);
        page = browser.Post(page, "LogOut");
        Assert.EndsWith("/Screens/Login.aspx", page.Url.AbsolutePath);
        // Getting Landing again after logging out shows the session is gone, not just that the
        // button redirected.
        Assert.EndsWith("/Screens/Login.aspx", browser.Get("Landing.aspx").Url.AbsolutePath);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        // A failed login stays on Login.aspx and shows the mismatch alert.
        var page = app.NewBrowser().LogIn("admin", "wrong");
        Assert.Equal("Username and Password does not match", page.Alert);
        Assert.EndsWith("/Screens/Login.aspx", page.Url.AbsolutePath);
    }
}
