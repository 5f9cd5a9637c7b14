/*
 * Drives WeShare end to end: each test opens a fresh PhoneSession through Open, which signs a
 * seeded user in and gets past the onboarding to one route's page, then types and taps as a user
 * would. Place fills a place field by picking a server suggestion. Book and LastAd read the
 * server's store under its lock, so a test can check what the app sent. Store reads come only
 * after the screen confirms the action, because the app's calls finish asynchronously and an
 * earlier read could see the old state.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Solrivik.Tests.WeShare
{
    // WeShare as a user runs it on the phone against the server (seeds data/weshare-*.json: Ana's
    // trips A Coruna -> Arteixo, Demo's trip Arteixo -> Santiago with Luis' pending request, activities around
    // A Coruna), then the rules it rests on.
    public class WeShareJobsTests
    {
        // Signed in as user (demo, ana or luis of users.json), on the page of a WeShare route.
        static PhoneSession Open(string route, string page, string user = "demo", string password = "demo1234")
        {
            // The route is the start URL, so after sign-in the app may open it by itself; the loop
            // below covers the cases where it does not.
            var session = PhoneSession.Start("inetapp://open?url=" + route);
            // SignIn only submits the login; it does not wait for what comes next, which is left
            // to the loop.
            session.SignIn(user, password);
            // The first sign-in shows the onboarding; the start URL's route opens after it, else it is opened again.
            for (var i = 0; i < 5 && !session.ShowWhenAny("page " + page, "page OnBoardingPage", "page HomePage").Contains("page " + page); i++)
            {
                // The action depends on a fresh `show`, not on the screen the loop condition saw.
                // With the onboarding it closes it; otherwise, for example on the home, it opens
                // the route again. A first sign-in can take two turns: the onboarding is closed,
                // the home shows, and the route is reopened.
                session.Do(session.Do("show").Contains("page OnBoardingPage") ? "tap CloseButton" : "open inetapp://open?url=" + route);
                // Lets the phone settle before the next check, since ShowWhenAny returns as soon
                // as any of the three pages shows.
                session.Do("wait");
            }
            // After five turns this waits once more, up to 30 seconds, and fails the test if the
            // page never opened.
            Assert.Contains("page " + page, session.ShowWhen("page " + page));
            return session;
        }

        // Types into a place field and picks the suggestion.
        static void Place(PhoneSession session, string field, string text, string suggestion)
        {
            // The field's text is typed first; suggestions only appear after that.
            session.Do($"type {field} {text}");
            // Waits up to 30 seconds for the exact suggestion text, because a tap sent before the
            // suggestion shows would have nothing to hit.
            session.ShowWhen(suggestion);
            session.Do("tap " + suggestion);
        }

        /// <summary>
        /// The booking with the given id, or null when there is none; W2 and W8 read null as the
        /// request being removed.
        /// </summary>
        static JObject Book(PhoneSession session, string id) => session.Server.Store.Locked(s => s.Find("weshare-books", id));

        /// <summary>
        /// The newest advertisement, taken as the last entry of the collection; only meaningful
        /// right after a publish has been confirmed.
        /// </summary>
        static JObject LastAd(PhoneSession session) => session.Server.Store.Locked(s => (JObject)s.Collection("weshare-advertisements").Last);

        [Fact]
        public void W1_enter_both_modes_and_leave()
        {
            // The route passed to Open as the start URL lands on the WeShare home; from there each
            // mode is entered in turn.
            using var session = Open("/weshare", "WSHomePage");
            session.Do("tap Car sharing");
            Assert.Contains("tappable ExpressTripButton", session.ShowWhen("page WSShareCarPage"));
            session.Do("open inetapp://open?url=/weshare/shareactivity");
            Assert.Contains("tappable OnlineEventsButton", session.ShowWhen("page WSShareActivityPage"));
            // Going back from the activity mode leaves WeShare altogether, to the app's home.
            session.Do("tap LeftIconContent");

            Assert.Contains("page HomePage", session.ShowWhen("page HomePage"));
        }

        [Fact]
        public void W2_find_a_trip_and_request_a_seat()
        {
            // Signed in as ana, so Demo's seeded Arteixo to Santiago trip is someone else's and
            // can be requested.
            using var session = Open("/weshare/sharecar", "WSShareCarPage", "ana", "ana12345");
            Place(session, "Origin", "arte", "Arteixo, A Coruña, Spain");
            Place(session, "Destination", "santiago", "Santiago de Compostela, A Coruña, Spain");
            session.Do("tap SEARCH");
            Assert.Contains("1 Results", session.ShowWhen("Demo User"));
            session.Do("tap Demo User");
            session.ShowWhen("RequestTripButton");
            session.Do("tap RequestTripButton");

            Assert.Contains("Your request has been sent.", session.ShowWhen("Your request has been sent."));
            // The test expects the new request to be stored as booking 5, pending until the driver
            // decides.
            Assert.Equal("PENDING", (string)Book(session, "5")["state"]);
            session.Do("tap CloseButton");
            session.Do("tap Demo User");
            session.ShowWhen("DeleteRequestButton");
            // Removing asks for confirmation with REMOVE; after it the request button returns and
            // the booking is gone from the store.
            session.Do("tap DeleteRequestButton");
            session.Do("tap REMOVE");

            Assert.Contains("RequestTripButton", session.ShowWhen("RequestTripButton"));
            Assert.Null(Book(session, "5"));
        }

        [Fact]
        public void W3_publish_a_trip()
        {
            using var session = Open("/weshare/sharecar", "WSShareCarPage");
            session.Do("tap PUBLISH");
            session.ShowWhen("page WSPublishCarTravelPage");
            Place(session, "originPlaceBar", "coru", "A Coruña, Spain");
            Place(session, "destinyPlaceBar", "ferrol", "Ferrol, A Coruña, Spain");
            session.Do("type SeatsEntry 2");
            // The outbound-only box is ticked, so only the outbound date and hour are filled.
            session.Do("tap OnlyGoinCheckbox");
            session.Do("type GoinDatePicker 2030-01-07");
            session.Do("type GoinHourPicker 07:30");
            session.Do("tap PublishButton");

            Assert.Contains("Your ad has been published.", session.ShowWhen("Your ad has been published."));
            var trip = LastAd(session);
            // The creator is the signed-in demo, whose stored id the test expects to be "1".
            Assert.Equal("1", (string)trip["creationUser"]["id"]);
            // The destination's coordinates come from the picked Ferrol suggestion and are stored
            // as an additional field of the ad.
            Assert.Contains(trip["additionalFields"], f => (string)f["field"]["key"] == "destinationCoordinates" && (string)f["data"] == "43.4832,-8.2369");
        }

        [Fact]
        public void W4_request_every_express_trip_found()
        {
            using var session = Open("/weshare/sharecar/express", "WSExpressTripSearchPage");
            Place(session, "originPlaceBar", "coru", "A Coruña, Spain");
            Place(session, "destinyPlaceBar", "arteixo", "Arteixo, A Coruña, Spain");
            session.Do("tap SEARCH");
            // The chosen destination is kept for the search, which shows it.
            Assert.Contains("Arteixo, A Coruña, Spain", session.ShowWhen("Ana Garcia"));
            // One tap requests every express trip the search found; the test checks that booking 5
            // is stored with the EXPRESS type.
            session.Do("tap REQUEST ALL");

            Assert.Contains("Your request has been sent.", session.ShowWhen("Your request has been sent."));
            Assert.Equal("EXPRESS", (string)Book(session, "5")["type"]);
        }

        [Fact]
        public void W5_approve_a_request_on_my_trip()
        {
            using var session = Open("/weshare/sharecar/myarea", "WSNextTripsPage");
            // Demo's own trip, opened by its date label, holds Luis' pending request.
            session.Do("tap Thu 20 Jun, 08:00");
            session.ShowWhen("Luis Perez");
            // Denying the pending request and closing leaves the seat count at 3/3.
            session.Do("tap ic_request_trip_denied_pending");
            session.Do("wait");
            session.Do("tap ic_close");
            Assert.Contains("3/3 seats", session.ShowWhen("3/3 seats"));
            session.Do("tap Thu 20 Jun, 08:00");
            session.ShowWhen("Luis Perez");
            // Accepting then takes one seat, 3/3 to 2/3, and stores booking 1 as APPROVED.
            session.Do("tap ic_request_trip_accepted_pending");
            // The trailing space separates the accepted icon from the accepted_pending icon that
            // was just tapped.
            session.ShowWhen("ic_request_trip_accepted ");
            session.Do("tap ic_close");

            Assert.Contains("2/3 seats", session.ShowWhen("2/3 seats"));
            Assert.Equal("APPROVED", (string)Book(session, "1")["state"]);
        }

        [Fact]
        public void W6_find_an_activity_and_request_a_place()
        {
            using var session = Open("/weshare/shareactivity", "WSShareActivityPage");
            Place(session, "originPlaceBar", "coru", "A Coruña, Spain");
            session.Do("tap SEARCH");
            // An origin alone is enough for an activity search; the seeds hold three activities
            // near A Coruna.
            Assert.Contains("3 Results", session.ShowWhen("English-Spanish tandem"));
            session.Do("tap English-Spanish tandem");
            session.ShowWhen("RequestActivityButton");
            session.Do("tap RequestActivityButton");

            Assert.Contains("Your request has been sent.", session.ShowWhen("Your request has been sent."));
            // The request is stored as booking 5 and points at the tandem's advertisement, id 6.
            Assert.Equal("6", (string)Book(session, "5")["advertisementId"]);
            session.Do("tap CloseButton");
            session.Do("tap English-Spanish tandem");
            session.ShowWhen("ShareFriendButton");
            session.Do("tap ShareFriendButton");
            session.ShowWhen("page WSShareFriendPage");
            // Sending with the friend field empty keeps the popup open with a required-field
            // message.
            session.Do("tap SEND");

            Assert.Contains("label: This field is required", session.Do("show"));
            session.Do("tap ic_close");
            // Reopening the activity by its URL shows a delete button, so the request made above
            // is still there.
            session.Do("open inetapp://open?url=/weshare/shareactivity/detail/6");

            Assert.Contains("DeleteRequestButton", session.ShowWhen("DeleteRequestButton"));
        }

        [Fact]
        public void W7_publish_an_activity_with_a_photo()
        {
            var photo = System.IO.Path.GetTempFileName();
            // The embedded bytes become the file handed to the gallery picker.
            System.IO.File.WriteAllBytes(photo, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            using var session = Open("/weshare/shareactivity", "WSShareActivityPage");
            session.Do("tap PUBLISH");
            session.ShowWhen("page WSPublishActivityPage");
            session.Do("type EventNameEntry Beach volleyball");
            session.Do("type EventCategoryPicker Sport");
            session.Do("type EventDescriptionEditor All levels welcome.");
            Place(session, "originPlaceBar", "coru", "A Coruña, Spain");
            session.Do("type EventAttendeesEntry 8");
            session.Do("tap AddPhotoButton");
            session.Do("tap Gallery");
            session.Do("pick " + photo);
            session.ShowWhen("page WSImageGalleryPage");
            session.Do("tap LeftIconContent");
            session.ShowWhen("GalleryListView");
            session.Do("tap RecurrenceButton");
            session.ShowWhen("page WSPublishActivityRecurrencePage");
            // Recurring mode with two weekly slots: each AddDayButton adds the day and hours
            // chosen just before it, in that order.
            session.Do("type Recurrence Recurring");
            session.Do("type StartDatePicker 2030-01-07");
            session.Do("type EndDatePicker 2030-02-07");
            session.Do("type DayPicker Wednesday");
            session.Do("type StartHourPicker 18:00");
            session.Do("type EndHourPicker 20:00");
            session.Do("tap AddDayButton");
            session.Do("type DayPicker Saturday");
            session.Do("type StartHourPicker 10:00");
            session.Do("type EndHourPicker 12:00");
            session.Do("tap AddDayButton");
            session.Do("tap ApplyButton");

            Assert.Contains("row 1: label: Wednesday | label: 18:00-20:00\n  row 2: label: Saturday | label: 10:00-12:00", session.ShowWhen("page WSPublishActivityPage"));
            session.Do("tap PublishButton");

            Assert.Contains("Your ad has been published.", session.ShowWhen("Your ad has been published."));
            var activity = LastAd(session);
            // The category picked as Sport is stored under the lowercase key "sport".
            Assert.Equal("sport", (string)activity["subcategory"]["key"]);
            // The id in the ad's image collection must match a stored image, so the uploaded file
            // reached the server.
            Assert.NotNull(session.Server.Store.Locked(s => s.Find("weshare-images", activity["images"]["collection"][0])));
            session.Do("tap CloseButton");
            session.Do("open inetapp://open?url=/weshare/shareactivity");
            Place(session, "originPlaceBar", "coru", "A Coruña, Spain");
            session.Do("tap SEARCH");
            session.ShowWhen("Beach volleyball");
            session.Do("tap Beach volleyball");

            // The published detail shows each slot with a two-letter day, in the order the slots
            // were added.
            Assert.Contains("row 1: label: We 18:00 - 20:00\n  row 2: label: Sa 10:00 - 12:00", session.ShowWhen("Sa 10:00 - 12:00"));
        }

        [Fact]
        public void W8_remove_my_request_on_an_activity()
        {
            using var session = Open("/weshare/shareactivity/myarea", "WSMyAreaPage");
            session.Do("tap Beach clean-up");
            session.ShowWhen("Ana Garcia");
            // Denying Ana's request on demo's own activity stores booking 3 as REJECTED and leaves
            // 0 of 15 places taken.
            session.Do("tap ic_request_trip_denied_pending");
            session.Do("wait");
            session.Do("tap ic_close");
            Assert.Contains("0/15 attendees", session.ShowWhen("attendees"));
            Assert.Equal("REJECTED", (string)Book(session, "3")["state"]);
            // The second tab lists the demo's own requests on other people's activities; removing
            // the one shown empties the list and deletes booking 4.
            session.Do("tap Tab2ButtonView");
            session.ShowWhen("Running group at Riazor");
            session.Do("tap ic_close_white");
            session.ShowWhen("page WSMyAreaRemoveRequestPopupPage");
            session.Do("tap REMOVE");

            session.ShowWhen("list: 0 rows");
            Assert.Null(Book(session, "4"));
        }

        [Fact]
        public void W9_profile_and_photo_popup()
        {
            var photo = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(photo, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            using var session = Open("/weshare/sharecar/profile", "WSProfilePage");
            Assert.Contains("612345678", session.ShowWhen("Terms of use"));
            // The tapped element has no name, so the screen shows it as (none).
            session.Do("tap (none)");

            Assert.Contains("Change profile image", session.ShowWhen("popup ImageProfilePopupPage"));
            // The popup leads to the app's own profile page, where the image is actually changed.
            session.Do("tap AccessButton");
            session.ShowWhen("page ProfilePage");
            session.Do("tap ProfileImage");
            session.Do("tap Choose from gallery");
            session.Do("pick " + photo);
            session.Do("tap AcceptButton");
            session.ShowWhen("/media/profile/");
            // The WeShare profile is reopened by URL to check that it shows the new image's path
            // as well.
            session.Do("open inetapp://open?url=/weshare/sharecar/profile");

            Assert.Contains("/media/profile/", session.ShowWhen("label: Demo User"));
        }

        [Fact]
        public void W10_download_a_legal_document()
        {
            using var session = Open("/weshare/sharecar/profile", "WSProfilePage");
            session.ShowWhen("Privacy policy");
            session.Do("tap Privacy policy");

            // Tapping the legal document opens it in the PDF viewer under its file name.
            Assert.Contains("weshare-privacy.pdf", session.ShowWhen("pdf viewer"));
        }

        // The harmless mistake: a search without a chosen origin is not sent.
        [Fact]
        public void A_trip_search_needs_an_origin()
        {
            using var session = Open("/weshare/sharecar", "WSShareCarPage");
            // SEARCH is tapped with no origin chosen.
            session.Do("tap SEARCH");

            Assert.Contains("This field is required", session.ShowWhen("This field is required"));
            // The page did not change, so the search was never sent.
            Assert.Contains("page WSShareCarPage", session.Do("show"));
        }

        // A request for more people than the free seats is not approved.
        [Fact]
        public void An_approval_needs_free_seats()
        {
            using var session = Open("/weshare/sharecar/myarea", "WSNextTripsPage");
            // Booking 1 is changed directly in the store to ask for 4 people, while W5 shows the
            // trip with 3 seats.
            session.Server.Store.Locked(s => s.Find("weshare-books", "1")["numberOfPeople"] = 4);
            session.Do("tap Thu 20 Jun, 08:00");
            session.ShowWhen("Luis Perez");
            session.Do("tap ic_request_trip_accepted_pending");

            Assert.Contains("There are no seats left.", session.ShowWhen("There are no seats left."));
            // After the refusal message the booking is still pending in the store.
            Assert.Equal("PENDING", (string)Book(session, "1")["state"]);
        }
    }
}
