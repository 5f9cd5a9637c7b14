using Xunit;

namespace Solrivik.Tests.Start
{
    // The start, sign-in and home, each as a user runs it on the phone against the server.
    public class StartJobsTests
    {
        // S1: the app merges the server's configuration, checks its status and shows the login (its legal conditions
        // are the configuration's); signed in, the URL it was started with opens.
        [Fact]
        public void S1()
        {
            using var session = PhoneSession.Start("inetapp://open?url=/profile");

            Assert.Contains("page LoginPage", session.ShowWhen("page LoginPage"));
            session.Do("tap LinkLabel");
            Assert.Contains("/documents/inet/legal-conditions-2024", session.ShowWhen("opened: "));

            session.SignIn("demo", "demo1234");
            session.ShowAfterSignIn("ProfilePage");
        }

        // S2: sign in with the seeded user, then sign out from the profile back to the login.
        [Fact]
        public void S2()
        {
            using var session = PhoneSession.Start();

            session.SignIn("demo", "demo1234");
            session.ShowHome();
            session.OpenMenuItem("PROFILE");
            session.ShowWhen("page ProfilePage");
            session.Do("tap LogoutButton");

            Assert.Contains("page LoginPage", session.ShowWhen("page LoginPage"));
        }

        // S5: the home shows the menu the server gives for the user (hidden items left out); an item opens its page,
        // back returns to the home; a tile dropped on a favourite's slot trades places with it.
        [Fact]
        public void S5()
        {
            using var session = PhoneSession.Start();
            session.SignIn("demo", "demo1234");
            session.ShowHome();

            var menu = session.OpenMenu();
            Assert.Contains("label: NEWS", menu);
            Assert.Contains("label: NOTIFICATIONS", menu);
            Assert.DoesNotContain("STAFF AREA", menu);

            session.Do("tap NEWS");
            Assert.Contains("page ArticlesPage", session.ShowWhen("page ArticlesPage"));

            session.Do("back");
            Assert.Contains("page HomePage", session.ShowWhen("page HomePage"));

            menu = session.OpenMenu();
            session.Do("drag WESHARE NEWS");
            var dropped = session.Do("show");
            Assert.NotEqual(menu.IndexOf("label: NEWS") < menu.IndexOf("label: WESHARE"), dropped.IndexOf("label: NEWS") < dropped.IndexOf("label: WESHARE"));
        }
    }
}
