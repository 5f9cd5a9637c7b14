/*
 * Tests that drive a simulated phone end to end through PhoneSession. Each test starts a session,
 * sometimes with a seed that edits the server store first or a setUp that acts on the phone before
 * the app runs. It then sends text commands with Do ("tap", "type", "open", "push", "back",
 * "wait", "pick", "swipe down"). ShowWhen is given text the screen is expected to show and returns
 * the screen, which the asserts search. Server-side effects are read through
 * session.Server.Store.Locked, and the using declarations dispose each session when its test ends.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Solrivik.Server;
using Xunit;

namespace Solrivik.Tests.Account
{
    // The account side as a user runs it: password recovery and candidates (S3), first run (S4), profile and the
    // notifications inbox (S7, L1), the public area (M22).
    public class AccountJobsTests
    {
        [Fact]
        public void S3_a_PIN_sent_by_mail_resets_the_password_and_the_new_one_signs_in()
        {
            using var session = PhoneSession.Start();
            session.ShowWhen("page LoginPage");
            session.Do("tap Recover password");
            session.ShowWhen("page RecoverPassword1Page");
            session.Do("type Entry demo");
            session.Do("tap SEND");
            Assert.Contains("We have sent the instructions to your email.", session.ShowWhen("popup InetPopupPage"));
            session.Do("tap CloseButton");
            session.ShowWhen("page ResetPasswordPage");
            // The PIN is read straight from the store, since the mail itself is not reachable.
            // Single fails the test unless exactly one account-pins entry exists, so a second
            // recovery request in this test would break it.
            var pin = session.Server.Store.Locked(s => (string)s.Collection("account-pins").Single()["pin"]);

            // Quotes hold a multi-word field name together: the text after the closing quote is
            // the value typed into the field.
            session.Do($"type \"Current password\" {pin}");
            session.Do("type \"New password\" Spring2026x");
            session.Do("type \"Repeat the new password\" Spring2026x");
            session.Do("tap SEND");
            Assert.Contains("Your password has been changed.", session.ShowWhen("Your password has been changed."));
            session.Do("tap CloseButton");

            session.SignIn("demo", "Spring2026x");
            session.ShowHome();
        }

        [Fact]
        public void S3_a_password_against_the_rules_or_a_wrong_PIN_changes_nothing()
        {
            using var session = PhoneSession.Start();
            session.ShowWhen("page LoginPage");
            session.Do("tap Recover password");
            session.Do("type Entry demo");
            session.Do("tap SEND");
            session.ShowWhen("popup InetPopupPage");
            session.Do("tap CloseButton");
            session.ShowWhen("page ResetPasswordPage");

            // The first send carries a wrong PIN, a too-short password and no repeat. The second
            // send fixes the password but keeps the wrong PIN. Both must give the same error, and
            // the store check below proves the old password survives.
            session.Do("type \"Current password\" 000000");
            session.Do("type \"New password\" short");
            session.Do("tap SEND");
            Assert.Contains("The data entered is not correct.", session.ShowWhen("popup InetPopupPage"));
            session.Do("tap CloseButton");
            session.Do("type \"New password\" Spring2026x");
            session.Do("type \"Repeat the new password\" Spring2026x");
            session.Do("tap SEND");
            Assert.Contains("The data entered is not correct.", session.ShowWhen("popup InetPopupPage"));
            session.Do("tap CloseButton");

            Assert.Equal("demo1234", session.Server.Store.Locked(s => (string)Users.Find(s, "demo")["password"]));
        }

        [Fact]
        public void S3_a_candidate_signs_in_from_the_public_area_and_gets_the_portal_menu()
        {
            using var session = PhoneSession.Start();
            session.ShowWhen("page LoginPage");
            // ic_right is the login page's way into the public area, where candidates sign in.
            session.Do("tap ic_right");
            session.ShowWhen("page PublicHomePage");
            session.Do("tap Work with us");
            session.ShowWhen("page LoginCandidatesPage");

            session.Do("type Email ana@mail.example");
            session.Do("type Password wrong");
            session.Do("tap LoginButton");
            // A wrong candidate password is reported with the code "Error 101" in the popup.
            Assert.Contains("Error 101", session.ShowWhen("popup InetPopupPage"));
            session.Do("tap CloseButton");
            session.Do("type Password Candidate1");
            session.Do("tap LoginButton");

            Assert.Contains("My applications", session.ShowWhen("My applications"));
        }

        [Fact]
        public void S3_a_candidate_signs_up_choosing_market_region_province_and_city()
        {
            using var session = PhoneSession.Start();
            session.ShowWhen("page LoginPage");
            session.Do("tap ic_right");
            session.ShowWhen("page PublicHomePage");
            session.Do("tap Work with us");
            session.ShowWhen("page LoginCandidatesPage");
            session.Do("tap RegisterLink");
            session.ShowWhen("page RegisterCandidatePage");

            // Each field is followed by a wait because the region, province and city pickers offer
            // only what the earlier choice allows. The next value must be present before it can be
            // typed.
            foreach (var line in new[] { "Name Luis", "Surname Perez", "Email luis@mail.example", "Password Fashion2026", "MarketPicker Spain", "RegionPicker Galicia", "ProvincePicker A Coruna", "CityPicker Arteixo", "PrefixPicker +34", "Telephone 600111222" })
            {
                session.Do("type " + line);
                session.Do("wait");
            }
            session.Do("tap SendButton");

            Assert.Contains("You have been registered.", session.ShowWhen("popup"));
            session.Do("tap CloseButton");
            var candidate = session.Server.Store.Locked(s => s.Find("account-candidates", "email", "luis@mail.example"));
            // The chosen city, Arteixo, is stored by its code, C01, not by its name.
            Assert.Equal("C01", (string)candidate["ciudadId"]);

            // A region list the app cannot read leaves no region to pick, not the last market's.
            session.Server.Store.Locked(s => s.Collection("account-candidates-places").OfType<JObject>().First(p => (string)p["codigo"] == "IDF")["codigo"] = new JObject());
            // Going back and reopening the page makes it load the edited place lists again.
            session.Do("back");
            session.ShowWhen("page LoginCandidatesPage");
            session.Do("tap RegisterLink");
            // The market list has loaded once both countries appear, so picking a market only then
            // is reliable.
            session.ShowWhen("[Spain, France]");
            session.Do("type MarketPicker Spain");
            // Spain's regions still load, which shows that only France's damaged entry is
            // affected.
            session.ShowWhen("picker RegionPicker: (Region) [Galicia, Madrid]");
            session.Do("type MarketPicker France");
            Assert.Contains("picker RegionPicker: (Region) []", session.ShowWhen("picker RegionPicker: (Region) []"));

            // A market list the app cannot read gives no markets, and the prefixes still load.
            session.Server.Store.Locked(s => s.Collection("account-candidates-places").OfType<JObject>().First(p => (string)p["codigo"] == "FR")["codigo"] = new JObject());
            session.Do("back");
            session.ShowWhen("page LoginCandidatesPage");
            session.Do("tap RegisterLink");
            // The prefixes come through even though the market list is now empty, so one broken
            // list does not block the others.
            var screen = session.ShowWhen("picker PrefixPicker: (Prefix) [+34, +33]");
            Assert.Contains("picker PrefixPicker: (Prefix) [+34, +33]", screen);
            Assert.Contains("picker MarketPicker: (Country) []", screen);
        }

        [Fact]
        public void S4_the_first_sign_in_asks_to_accept_the_pending_terms_then_shows_the_onboarding_slides()
        {
            // The seed marks legal advice 7002 as not accepted, which is what makes the first
            // sign-in stop on the terms.
            using var session = PhoneSession.Start(seed: s => s.Find("account-legal-advices", "7002")["accepted"] = false);
            session.SignIn("demo", "demo1234");

            Assert.Contains("I have read and accept the Terms of Use", session.ShowWhen("I have read and accept the Terms of Use"));
            // Accept is tapped before the switch is turned on, and this first attempt ends in the
            // error popup checked next.
            session.Do("tap AcceptButton");
            Assert.Contains("The legal document could not be loaded.", session.ShowWhen("popup"));
            session.Do("tap CloseButton");
            session.Do("tap Open document");
            // Opening the document saves the PDF under the phone's data folder in files/Documents
            // and then opens it from there.
            Assert.Contains("open file " + Path.Combine(session.Phone.DataFolder, "files", "Documents", "terms-of-use.pdf"), session.ShowWhen("open file"));
            session.ShowWhen("page LegalPage");
            session.Do("tap switch");
            session.Do("tap AcceptButton");

            Assert.Contains("Welcome to INET", session.ShowWhen("page OnBoardingPage"));
            session.ShowHome();
            // Acceptance is also written to the server, not just kept on the phone.
            Assert.True(session.Server.Store.Locked(s => (bool)s.Find("account-legal-advices", "7002")["accepted"]));
        }

        [Fact]
        public void S4_a_PIN_protected_profile_item_has_a_PIN_created_then_asked_for()
        {
            using var session = SignedIn();
            session.Do("open inetapp://open?url=/profile");
            session.ShowWhen("My card");
            session.Do("tap My card");
            session.ShowWhen("page CreatePinPage");
            // This sequence differs from the one below only in its last key, and only this one is
            // rejected as a mismatch.
            foreach (var key in new[] { "1", "2", "3", "4", "1#2", "2#2", "3#2", "5" })
            {
                session.Do("tap " + key);
            }
            Assert.Contains("The PINs do not match.", session.ShowWhen("popup"));
            session.Do("tap CloseButton");
            foreach (var key in new[] { "1", "2", "3", "4", "1#2", "2#2", "3#2", "4#2" })
            {
                session.Do("tap " + key);
            }
            session.ShowWhen("page QRInformativePage");

            session.Do("back");
            session.ShowWhen("page ProfilePage");
            session.Do("tap My card");
            session.ShowWhen("page EnterPinPage");
            // The entry page names its keys Number1 to Number4. Tapping them enters the PIN
            // created above and opens the card.
            foreach (var key in new[] { "Number1", "Number2", "Number3", "Number4" })
            {
                session.Do("tap " + key);
            }
            Assert.Contains("page QRInformativePage", session.ShowWhen("page QRInformativePage"));
        }

        [Fact]
        public void S6_an_https_app_link_and_a_tapped_push_notification_open_their_pages()
        {
            using var session = SignedIn();

            // An https link to the corporate site's journal content opens the article inside the
            // app.
            session.Do("open https://inet-mobile.corporate.example/detail/-/journal_content/56/20143/41001");
            Assert.Contains("New head office opens", session.ShowWhen("page ArticleDetailPage"));

            session.Do("push {\"route\": \"/language\"}");
            Assert.Contains("page LanguagePage", session.ShowWhen("page LanguagePage"));

            // external=true sends the URL outside the app, which the phone reports as "opened:".
            session.Do("open inetapp://open?url=https://www.example.org/x&external=true");
            Assert.Contains("opened: https://www.example.org/x", session.ShowWhen("opened: "));

            // An external flag with no value does not count as true. The profile and the pushed
            // route both still open inside the app.
            session.Do("open inetapp://open?url=/profile&external");
            Assert.Contains("page ProfilePage", session.ShowWhen("page ProfilePage"));
            session.Do("push {\"route\": \"/language&external\"}");
            Assert.Contains("page LanguagePage", session.ShowWhen("page LanguagePage"));
        }

        [Fact]
        public void S7_the_profile_shows_the_user_its_inbox_reads_and_deletes_and_the_language_changes_on_the_server()
        {
            using var session = SignedIn();
            session.Do("open inetapp://open?url=/profile");
            Assert.Contains("Demo", session.ShowWhen("label UserName: Demo"));
            // The image is written from the fixed base64 bytes into the temp folder, so the
            // gallery pick has a real file to upload.
            var photo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "acc-photo.png");
            System.IO.File.WriteAllBytes(photo, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
            session.Do("tap ProfileImage");
            session.Do("tap Choose from gallery");
            session.Do("pick " + photo);
            session.Do("tap AcceptButton");
            Assert.Contains("/media/profile/upload-", session.ShowWhen("/media/profile/upload-"));
            // The photo is uploaded to the INET site (header siteId: inet).
            Assert.EndsWith(".inet", session.Server.Store.Locked(s => (string)Users.Find(s, "demo")["photoMedia"]["url"]));

            session.Do("tap Notifications");
            // The inbox starts with three rows, one of them the January payslip notice.
            Assert.Contains("3 rows", session.ShowWhen("Your payslip for January is available."));
            // After this delete, the store check below finds notification n1 gone.
            session.Do("tap delete#3");
            Assert.Contains("2 rows", session.ShowWhen("2 rows"));
            session.Do("tap Remember to update your language in the profile.");
            session.ShowWhen("page LanguagePage");
            // Choosing Español relabels the app at once (PERFIL) and saves es_ES as the user's
            // appLanguage on the server.
            session.Do("tap Español");

            Assert.Contains("PERFIL", session.ShowWhen("PERFIL"));
            session.Server.Store.Locked(s =>
            {
                Assert.Null(s.Find("account-notifications", "key", "n1"));
                // Tapping the language reminder marked it read, so its readDate is no longer null.
                Assert.NotEqual(JTokenType.Null, s.Find("account-notifications", "key", "n3")["readDate"].Type);
                Assert.Equal("es_ES", (string)Users.Find(s, "demo")["appLanguage"]);
                return 0;
            });
            session.Do("open inetapp://open?url=/language");
            session.ShowWhen("page LanguagePage");
            // Automatic switches the app back to English (PROFILE).
            session.Do("tap Automatic");
            session.ShowWhen("PROFILE");

            // The accepted legal documents are listed in the profile, with their PDFs.
            session.Do("open inetapp://open?url=/profile");
            session.ShowWhen("Legal documents");
            session.Do("tap Legal documents");
            // Two accepted legal documents are listed.
            Assert.Contains("list TermsList: 2 rows", session.ShowWhen("page LegalPage"));

            // Signing out unregisters the phone from the push inbox.
            session.Do("back");
            session.Do("tap LogoutButton");
            session.ShowWhen("page LoginPage");
            // The wait lets the device unregistration reach the server before the store is
            // checked.
            session.Do("wait");
            Assert.Empty(session.Server.Store.Locked(s => s.Collection("account-devices")));
        }

        [Fact]
        public void S7_L3_the_cookie_preferences_asked_after_sign_in_are_saved_as_a_consent_receipt()
        {
            // Setting the banner consent preference to null removes the key, so the app treats
            // consent as not yet given and shows the cookie centre after sign-in.
            using var session = PhoneSession.Start(setUp: phone => Xamarin.Essentials.Preferences.Set(Solrivik.Phone.Droid.SolviTroService.PREFERENCE_CONSENT_FROM_BANNER, null));
            session.SignIn("demo", "demo1234");

            Assert.Contains("Analytics cookies", session.ShowAfterSignIn("CookiesPrefCenterPage"));
            session.Do("tap AcceptAllButton");

            session.ShowWhen("page HomePage");
            var receipt = session.Server.Store.Locked(s => s.Collection("account-consent-receipts").Single());
            // Accept all records consent for category C0002 in the single receipt the server
            // keeps.
            Assert.True((bool)receipt["consents"]["C0002"]);
        }

        [Fact]
        public void M19_L2_the_QR_card_downloads_the_signed_pass_of_the_user_registers_it_and_its_refresh_brings_a_changed_pass()
        {
            // A host's subscription to the pass manager's log messages receives them.
            var logged = new System.Collections.Concurrent.ConcurrentQueue<string>();
            // The handler is attached through a fresh Configuration instance, yet it still
            // receives the messages the app's pass manager logs.
            new GarroRia.Plugin.Pkpass.Configuration().OnLogInfo += (sender, message) => logged.Enqueue(message);

            using var session = SignedIn();
            session.Do("open inetapp://open?url=/qr");
            Assert.Contains("Show this code at the entrance of any office of the group.", session.ShowWhen("page QRInformativePage"));
            session.Do("tap CONTINUE");

            Assert.Contains("barcode QRCode: E0001 (QR_CODE)", session.ShowWhen("barcode QRCode"));
            session.Do("wait");
            // Downloading the pass also registers it on the server under serial E0001-2026.
            Assert.Equal("E0001-2026", session.Server.Store.Locked(s => (string)s.Collection("account-pass-registrations").Single()["serialNumber"]));
            Assert.Contains("SaveAndRegister Start", logged);

            // The pass changes on the server: the page's refresh brings it.
            session.Server.Store.Locked(s => s.Collection("account-passes")[0]["pass"]["barcode"]["message"] = "E0001-B");
            session.Do("swipe down QRCode");
            Assert.Contains("barcode QRCode: E0001-B (QR_CODE)", session.ShowWhen("E0001-B"));
        }

        [Fact]
        public void M22_the_public_store_finder_lists_the_stores_of_a_brand_in_a_country()
        {
            using var session = PhoneSession.Start();
            session.ShowWhen("page LoginPage");
            session.Do("tap ic_right");
            session.ShowWhen("page PublicHomePage");
            session.Do("tap Stores");
            session.ShowWhen("page PublicStoresPage");

            // The first word names the field and the rest is the value, so this types "Brand 1"
            // into Brand.
            session.Do("type Brand Brand 1");
            session.Do("type Country Spain");
            session.Do("tap SEARCH");

            // With Brand 1 and Spain chosen, the search finds two stores.
            Assert.Contains("StoresFlowListView: 2 rows", session.ShowWhen("StoresFlowListView: 2 rows"));
        }

        /// <summary>
        /// The caller owns the returned session and disposes it through its using declaration.
        /// ShowHome makes sure the home screen is up before the test goes on.
        /// </summary>
        static PhoneSession SignedIn()
        {
            var session = PhoneSession.Start();
            session.SignIn("demo", "demo1234");
            session.ShowHome();
            return session;
        }
    }
}
