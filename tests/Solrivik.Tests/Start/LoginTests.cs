/*
 * Drives the login page through a phone session and reads each screen back as plain text. It
 * checks the validation messages the login button raises and the popup a refused sign-in shows.
 * Required-field messages are counted with Count, since two of them can be on screen at once.
 */
using Xunit;

namespace Solrivik.Tests.Start
{
    // The login's answers to what the user types (LoginViewModel / LoginPage).
    public class LoginTests
    {
        [Fact]
        public void Empty_fields_and_unaccepted_conditions_get_their_messages()
        {
            using var session = PhoneSession.Start();
            session.ShowWhen("page LoginPage");

            // With both fields empty and the checkbox off, one tap raises all three messages
            // together.
            session.Do("tap LoginButton");
            var screen = session.Do("show");

            Assert.Equal(2, Count(screen, "This field is required"));
            Assert.Contains("You must accept the legal conditions", screen);

            // Only the username is filled and the checkbox is ticked, so one required-field
            // message is left and the conditions message goes, while the page stays the login.
            session.Do("type Username demo");
            session.Do("tap Checkbox");
            screen = session.Do("show");

            Assert.Equal(1, Count(screen, "This field is required"));
            Assert.DoesNotContain("You must accept the legal conditions", screen);
            Assert.Contains("page LoginPage", screen);
        }

        [Fact]
        public void A_wrong_password_gets_the_invalid_credentials_message_and_stays_on_the_login()
        {
            using var session = PhoneSession.Start();

            session.SignIn("demo", "wrong");
            var screen = session.ShowWhen("Invalid username or password.");

            Assert.Contains("Invalid username or password.", screen);
            session.Do("tap CloseButton");
            Assert.Contains("page LoginPage", session.ShowWhen("page LoginPage"));
        }

        /// <summary>
        /// Counts non-overlapping occurrences by how much shorter the text gets when they are
        /// removed. A 60-character screen that loses 44 characters to the 22-character "This field
        /// is required" gives 44 / 22 = 2.
        /// </summary>
        static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;
    }
}
