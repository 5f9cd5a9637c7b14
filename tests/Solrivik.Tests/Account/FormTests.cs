/*
 * Drives one dynamic form from start to end through a signed-in phone session. The form opens by
 * its deep link and is sent blank to get the required-field message. It is then filled with an
 * entry, a checkbox and a date and sent again. The server's store is read back to check the
 * response's user, date and chosen option.
 */
using System.Linq;
using Xunit;

namespace Solrivik.Tests.Account
{
    // M20: a dynamic form from its structure, sent empty (required-field messages), filled and sent (kept on the server).
    public class FormTests
    {
        [Fact]
        public void M20_a_form_sent_empty_shows_the_required_fields_and_filled_is_stored()
        {
            using var session = PhoneSession.Start();
            session.SignIn("demo", "demo1234");
            session.ShowHome();
            session.Do("open inetapp://open?url=/form/52001");
            session.ShowWhen("page FormPage");
            session.Do("tap SendButton");
            Assert.Contains("ErrorDescriptionLabel: This field is required", session.ShowWhen("ErrorDescriptionLabel"));

            session.Do("type Entry Visual merchandising");
            session.Do("tap checkbox#1");
            session.Do("type DatePicker 2026-03-05");
            session.Do("tap SendButton");
            Assert.Contains("Thank you, your request has been received.", session.ShowWhen("popup InetPopupPage"));
            session.Do("tap CloseButton");

            // Single also proves the blank send stored nothing: a second response would make it
            // throw.
            var response = session.Server.Store.Locked(s => s.Collection("forms-responses").Single());
            Assert.Equal("demo", (string)response["username"]);
            // The date typed as a plain day is stored as an ISO timestamp with a midnight time
            // part.
            Assert.Equal("2026-03-05T00:00:00", (string)response["fields"].First(f => (string)f["path"] == "dates")["value"][0]);
            Assert.Equal("morning", (string)response["fields"].First(f => (string)f["path"] == "shift")["selectedOptions"][0][0]);
        }
    }
}
