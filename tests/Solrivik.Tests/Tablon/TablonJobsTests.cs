/*
 * Runs the classified-ads board end to end on the phone against the server. Each test signs in as
 * demo through Open, which lands on the board's home whatever screens come first. Menu then moves
 * between sections, and the test drives pages with tap, type, pick, back and wait commands.
 * Assertions look both at the rendered screen text and at the server's store. Ad and Demo read
 * records through the store's Locked call, the same call the tests use to change seeded data
 * before or during a flow.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Solrivik.Tests.Tablon
{
    // Tablon as a user runs it on the phone against the server (seeds data/tablon-*.json: 15 ads,
    // 14 of them published, Demo's "Desk and chair" and "Headphones", Demo's favourite "Flat to rent near the office",
    // his subscription to Portugal), then the rules it rests on.
    public class TablonJobsTests
    {
        // Signed in as demo, on the Tablon home (/classifieds).
        static PhoneSession Open()
        {
            // The start URL carries the board's route, so that route is pending when the sign-in
            // finishes.
            var session = PhoneSession.Start("inetapp://open?url=/classifieds");
            session.SignIn("demo", "demo1234");
            // The first sign-in shows the onboarding; the start URL's route opens after it.
            for (var i = 0; i < 5; i++)
            {
                // Each round waits for whichever of the three pages shows first. Five rounds leave
                // room for the onboarding and for a home that skipped the route before the
                // assertion below decides.
                var screen = session.ShowWhenAny("page TBHomePage", "page OnBoardingPage", "page HomePage");
                if (screen.Contains("page OnBoardingPage"))
                {
                    // Closing the onboarding lets the pending route, or the app's home, show next.
                    session.Do("tap CloseButton");
                }
                else if (screen.Contains("page HomePage"))
                {
                    // Reaching the app's home means the route was not taken, so the same link is
                    // opened again from there.
                    session.Do("open inetapp://open?url=/classifieds");
                }
                else
                {
                    // The board's home is showing, so the loop ends early.
                    break;
                }
                // Gives the app time to act on the tap or link before the next round looks at the
                // screen.
                session.Do("wait");
            }
            // If the five rounds pass without reaching the board's home, this wait decides whether
            // the test goes on.
            Assert.Contains("page TBHomePage", session.ShowWhen("page TBHomePage"));
            return session;
        }

        // The Tablon menu (the home's menu icon, a list's left icon), then one of its items (the board's open
        // under YOUR BOARD).
        static string Menu(PhoneSession session, string item)
        {
            // The board's home has MenuIconContentView, while its lists have LeftIconContent in
            // that place. The current screen decides which of the two is tapped.
            session.Do(session.Do("show").Contains("MenuIconContentView") ? "tap MenuIconContentView" : "tap LeftIconContent");
            // Some items show on the menu page at once; others sit under YOUR BOARD, which is
            // opened first when the item's label is not on the page.
            if (!session.ShowWhen("page TBMenuPage").Contains(item))
            {
                session.Do("tap YOUR BOARD");
            }
            // The item's label is the tap target, and the returned text is the screen after the
            // wait.
            session.Do("tap " + item);
            session.Do("wait");
            return session.Do("show");
        }

        /// <summary>
        /// Returns the first stored ad whose title matches exactly, or null when there is none; T6
        /// relies on that null to prove a delete.
        /// </summary>
        static JObject Ad(PhoneSession session, string title) =>
            session.Server.Store.Locked(s => s.Collection("tablon-advertisements").OfType<JObject>().FirstOrDefault(a => (string)a["title"] == title));

        /// <summary>
        /// Returns demo's record in the board's users collection, where T7 reads the subscriptions.
        /// </summary>
        static JObject Demo(PhoneSession session) => session.Server.Store.Locked(s => s.Find("tablon-users", "userID", "demo"));

        [Fact]
        public void T1_enter_menu_and_home_then_leave()
        {
            using var session = Open();
            var menu = Menu(session, "INFORMATION");
            Assert.Contains("page TBInfoPage", menu);
            session.Do("back");
            session.Do("tap MenuIconContentView");
            // After backing out of the info page, the menu lists categories such as ELECTRONICS.
            Assert.Contains("label: ELECTRONICS", session.ShowWhen("page TBMenuPage"));
            // HOME returns to the board's home, and back from there leaves the board for the app's
            // home page.
            session.Do("tap HOME");
            session.Do("back");

            Assert.Contains("page HomePage", session.ShowWhen("page HomePage"));
        }

        [Fact]
        public void T2_browse_home_pages_a_category_and_the_favourites()
        {
            using var session = Open();
            // The home's second page comes when the last row appears: the oldest ad is on it.
            Assert.Contains("Family car, well kept", session.ShowWhen("Family car, well kept"));
            // The expired ad must stay absent even once the second page has loaded.
            Assert.DoesNotContain("Old sofa (expired)", session.Do("show"));

            var electronics = Menu(session, "ELECTRONICS");
            Assert.Contains("Laptop 14 inches", electronics);
            // A category list holds only the ads of that category.
            Assert.DoesNotContain("Road bicycle", electronics);

            var favourites = Menu(session, "FAVOURITES");
            Assert.Contains("Flat to rent near the office", favourites);
            // Favourites holds demo's saved ad and none of the others.
            Assert.DoesNotContain("Laptop 14 inches", favourites);
        }

        [Fact]
        public void T3_search_counts_and_filter_a_category()
        {
            using var session = Open();
            Menu(session, "ELECTRONICS");
            session.Do("tap RightIconContent");
            session.ShowWhen("page TBFilterAdvertisementsPage");
            // Controls are addressed by type and index: the fourth picker takes Used and the first
            // entry takes laptop.
            session.Do("type Picker#4 Used");
            session.Do("type Entry#1 laptop");
            session.Do("tap SearchButton");
            var list = session.ShowWhen("page TBAdvertisementsPage");
            Assert.Contains("Laptop 14 inches", list);
            // Both filters apply together, so an electronics ad that does not match them is
            // dropped.
            Assert.DoesNotContain("Mobile phone, new", list);

            session.Do("tap LeftIconContent");
            session.Do("type TablonSearchEntry car");
            // The search box shows a count for each category with matches: Cars shows 2 for the
            // term car.
            Assert.Contains("label: Cars | label: 2", session.ShowWhen("All classified ads"));
        }

        [Fact]
        public void T4_ad_detail_translate_contact_and_call()
        {
            using var session = Open();
            // The description is rewritten to contain ?, & and #, so the translate address below
            // can show them escaped as %3F, %26 and %23, with spaces as %20.
            session.Server.Store.Locked(s => s.Find("tablon-advertisements", "title", "Electric city car")["description"] = "Small electric car? yes & cheap #offer");
            Menu(session, "CARS");
            // The first image in the cars list opens Electric city car, which the title check then
            // confirms.
            session.Do("tap Image#1");
            Assert.Contains("label TitleLabel: Electric city car", session.ShowWhen("page TBAdvertisementDetailsPage"));
            // The detail page shows a static map centred on the ad's coordinates.
            Assert.Contains("/maps/staticmap?center=40.4168,-3.7038", session.Do("show"));

            session.Do("tap TranslateButton");
            // The translator page loads a web view whose address carries the escaped description.
            Assert.Contains("web: https://translate.google.com/#auto/en/Small%20electric%20car", session.ShowWhen("page TBTranslatorPage"));
            Assert.Contains("car%3F%20yes%20%26%20cheap%20%23offer", session.Do("show"));
            session.Do("back");
            // The call can appear in the tap's own output or only in the next show, so both
            // outputs are joined and searched together.
            Assert.Contains("call +34600000000", session.Do("tap MakeCallButton") + session.Do("show"));

            session.Do("tap ContactMailButton");
            session.ShowWhen("page TBContactCustomPage");
            session.Do("type Editor Is it still available?");
            session.Do("tap CheckBox");
            session.Do("tap Send");
            Assert.Contains("The operation was completed successfully.", session.ShowWhen("InfoLabel"));
            // The message just sent is the last item in the collection, and it is tied to the ad
            // with id 2.
            var message = session.Server.Store.Locked(s => (JObject)s.Collection("tablon-messages").Last);
            Assert.Equal("Is it still available?", (string)message["comment"]);
            Assert.Equal("2", (string)message["advertisementId"]);
        }

        [Fact]
        public void T5_publish_an_ad_with_a_photo_after_a_missing_field()
        {
            using var session = Open();
            session.Do("tap PublicarButton");
            session.ShowWhen("page TBSelectCategoryPage");
            session.Do("tap ELECTRONICS");
            session.ShowWhen("page TBAdvertisementFormPage");
            // Submitting the empty form first must show the required-field message before any
            // field is filled.
            session.Do("tap SubmitButton");
            Assert.Contains("label: This field is required", session.Do("show"));

            // BorderLayout#n are the form's selector rows; each opens a list and one entry in it
            // is tapped, here VENDO and then Computers.
            session.Do("tap BorderLayout#1");
            session.Do("tap VENDO");
            session.Do("tap BorderLayout#2");
            session.Do("tap Computers");
            session.Do("type Entry#1 Tablet 10 inches");
            // The expiry is the first day of next month, so whatever today is, it lies between one
            // day and one month ahead.
            session.Do("type Picker#4 " + System.DateTime.Today.AddMonths(1).ToString("yyyy-MM-01"));
            // The fifth row opens a chooser where 15 is picked and DONE closes it.
            session.Do("tap BorderLayout#5");
            session.Do("tap 15");
            session.Do("tap DONE");
            session.Do("type Editor#1 Like new, with its cover.");
            session.Do("type Entry#2 150");
            session.Do("type Entry#8 demo@corporate.example");
            session.Do("type Entry#9 Acme");
            session.Do("tap AddPhotoButton");
            session.Do("tap GALLERY");
            session.ShowWhen("pick <file>");
            // The file picker is answered with a temp file holding the bytes of a seeded image,
            // decoded from base64.
            var photo = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(photo, session.Server.Store.Locked(s => System.Convert.FromBase64String((string)s.Find("tablon-images", "ad7-1.png")["data"])));
            session.Do("pick " + photo);
            session.ShowWhen("page TBAdvertisementImageGalleryPage");
            session.Do("tap LeftIconContent");
            // Leaving the gallery returns to the form, whose gallery list must hold exactly the
            // one picked photo.
            session.ShowWhen("GalleryListView: 1 rows");
            session.Do("tap SubmitButton");

            Assert.Contains("Your ad has been published.", session.ShowWhen("InfoLabel"));
            var ad = Ad(session, "Tablet 10 inches");
            // The stored ad carries the key of the Computers subcategory chosen on the form.
            Assert.Equal("computers", (string)ad["subcategory"]["key"]);
            var image = (string)ad["images"]["collection"][0];
            // The ad's first image id must name a record in the images collection.
            Assert.NotNull(session.Server.Store.Locked(s => s.Find("tablon-images", image)));

            // The stored photo cropped: the edit sends it again (its stored copy emptied meanwhile to tell).
            session.Do("tap CloseButton");
            // Reopens the ad through its image, and the gallery's save crops the photo.
            session.Do("tap (StreamImageSource)");
            session.ShowWhen("page TBAdvertisementImageGalleryPage");
            session.Do("tap SaveButton");
            session.Do("tap LeftIconContent");
            // The data is emptied only after the gallery has closed, so any data found after the
            // submit can only come from the edit sending the image again.
            session.Server.Store.Locked(s => s.Find("tablon-images", image)["data"] = "");
            session.Do("tap SubmitButton");
            Assert.Contains("InfoLabel", session.ShowWhen("InfoLabel"));
            Assert.NotEmpty((string)session.Server.Store.Locked(s => s.Find("tablon-images", image))["data"]);
        }

        [Fact]
        public void T6_my_ads_done_deal_and_delete()
        {
            using var session = Open();
            // YOUR ADS lists only demo's ads.
            var mine = Menu(session, "YOUR ADS");
            Assert.Contains("Desk and chair", mine);
            Assert.DoesNotContain("Laptop 14 inches", mine);

            session.Do("tap icon_done_deal_off.png");
            Assert.Contains("icon_done_deal_on.png", session.ShowWhen("icon_done_deal_on.png"));
            // The tapped toggle belongs to Headphones, as the stored doneDeal flag shows.
            Assert.True((bool)Ad(session, "Headphones with noise cancelling")["doneDeal"]);

            session.Do("tap icon_trash.png");
            // Cancel in the confirmation keeps the stored ad.
            session.Do("tap CancelButton");
            Assert.NotNull(Ad(session, "Headphones with noise cancelling"));
            session.Do("tap icon_trash.png");
            session.Do("tap ActionButton");
            // Confirming the delete leaves one row in the list and no stored record.
            Assert.DoesNotContain("Headphones", session.ShowWhen("AdsListView: 1 rows"));
            Assert.Null(Ad(session, "Headphones with noise cancelling"));
        }

        [Fact]
        public void T7_subscribe_to_a_country_after_the_privacy_check()
        {
            using var session = Open();
            // The newsletter page shows demo's existing Portugal subscription.
            Assert.Contains("Portugal", Menu(session, "NEWSLETTER"));
            session.Do("tap Country");
            session.ShowWhen("page SelectMultipleBasePage");
            session.Do("tap France");
            // France is added in the multiple choice, and Accept returns to the newsletter page.
            session.Do("tap Accept");
            session.ShowWhen("page TBNewsletterPage");
            session.Do("tap SubscribeButton");
            // Subscribing with the privacy checkbox unticked shows this message instead.
            Assert.Contains("You must accept the privacy policy", session.Do("show"));

            session.Do("tap CheckBox");
            session.Do("tap SubscribeButton");
            Assert.Contains("The operation was completed successfully.", session.ShowWhen("InfoLabel"));
            var countries = Demo(session)["subscriptions"].Select(s => (string)s["country"]["id"]);
            // Exactly two subscriptions are stored, with country ids 2 and 3 in that order, so the
            // refused first tap added none.
            Assert.Equal(new[] { "2", "3" }, countries);
        }

        // The form's own checks: an expiry past the category's months and no e-mail nor phone keep the ad as it was.
        [Fact]
        public void Editing_an_ad_refuses_a_late_expiry_and_a_missing_contact()
        {
            using var session = Open();
            Menu(session, "YOUR ADS");
            session.Do("tap Desk and chair");
            // Waits until the form is filled with the ad's title before changing anything.
            session.ShowWhen("entry Entry: Desk and chair");
            session.Do("type Entry#2 80");
            // Entry#7 and Entry#8 are typed with no text, which leaves the form without a contact,
            // as the second message shows.
            session.Do("type Entry#7");
            session.Do("type Entry#8");
            session.Do("tap SubmitButton");
            var form = session.Do("show");

            // The date message appears even though the test never touches the expiry, so the
            // seeded date already fails the check.
            Assert.Contains("The date must be in the future and within 6 months", form);
            Assert.Contains("Enter an email or a phone number", form);
            // The stored price stays 90, so a refused form writes nothing.
            Assert.Equal(90, (int)Ad(session, "Desk and chair")["price"]);
        }

        [Fact]
        public void T8_help_and_terms()
        {
            using var session = Open();
            // INFORMATION opens the help page, whose question title is on screen.
            Assert.Contains("How does the classified ads board work?", Menu(session, "INFORMATION"));
            session.Do("back");

            var terms = Menu(session, "Terms and conditions");
            Assert.Contains("page TBTermsPage", terms);
            // The terms load a static page for the en-US locale, and the wait ends once its file
            // name appears.
            Assert.Contains("/static/legal/terms_en-US.html", session.ShowWhen("terms_en-US.html"));
        }
    }
}
