/*
 * Starts a phone session against the server with either the server's status or the phone's version
 * changed. Each test then waits for the gate's page or the login, whichever shows first, and
 * checks that it is the gate's page.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace Solrivik.Tests.Start
{
    // The app-status gate of the start (AppStatus.CheckAppStatusAsync): the server's status decides.
    public class AppStatusTests
    {
        [Fact]
        public void Maintenance_stops_the_start_on_the_maintenance_page()
        {
            // The seed edits the server's store: it casts the appStatus document to JObject and
            // sets its maintenance flag to true.
            using var session = PhoneSession.Start(seed: store => ((JObject)store.Document("appStatus"))["maintenance"] = true);

            var screen = session.ShowWhenAny("page MaintenancePage", "page LoginPage");

            Assert.Contains("page MaintenancePage", screen);
            Assert.Contains("The app is under maintenance.", screen);
        }

        [Fact]
        public void A_version_older_than_the_minimum_is_asked_to_update()
        {
            // setUp changes the phone rather than the server: a build of "0" is taken to be below
            // the server's minimum version.
            using var session = PhoneSession.Start(setUp: phone => phone.AppVersionBuild = "0");

            var screen = session.ShowWhenAny("page UpdatePage", "page LoginPage");

            Assert.Contains("page UpdatePage", screen);
            session.Do("tap UpdateButton");
            Assert.Contains("opened: market://details?id=com.brarovo.inet", session.Do("show"));
        }
    }
}
