/*
 * Exercises the BoostTheChange module through a phone session driven by text commands. Each test
 * signs in as the demo user, opens a route by deep link, then taps and types its way through
 * pages. It checks the screen text that ShowWhen returns and, where it matters, the documents held
 * by the in-process server's store. Open, TakePhoto and StartEvidence are step sequences the tests
 * share. Find, Last and Text read the store inside Store.Locked and pick values out of content
 * documents.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Solrivik.Tests.BoostTheChange
{
    // BoostTheChange as Demo runs it on the phone against the server's seeds (data/boostthechange-*.json:
    // the rest-area group with its summary, official response and idea; Demo's lockers observation; three projects).
    public class BoostTheChangeJobsTests
    {
        /// <summary>
        /// Id of the seeded rest-area observation group: B9 and B10 build their routes from it, and
        /// B9 expects the new contribution to carry the tag "boostthechange." plus this id.
        /// </summary>
        const string RestArea = "0b6f3c1e-rest-area";

        // Signed in, on the page a BoostTheChange route opens.
        static PhoneSession Open(string route, string page)
        {
            // The order is fixed: sign in, wait for the app's home, and only then open the deep
            // link.
            var session = PhoneSession.Start();
            session.SignIn("demo", "demo1234");
            session.ShowHome();
            session.Do("open inetapp://open?url=" + route);
            // If the page marker never shows, the Contains makes the test fail here with the page
            // name, rather than at a later step.
            Assert.Contains("page " + page, session.ShowWhen("page " + page));
            return session;
        }

        // The camera page opened from the photo frame, answered with a picture.
        static void TakePhoto(PhoneSession session)
        {
            // The image goes to the shared temp folder under a fixed name, so each call overwrites
            // the file from the previous call.
            var file = Path.Combine(Path.GetTempPath(), "bcj-photo.png");
            File.WriteAllBytes(file, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
            // The frame tap opens the photo choice, and "Take photo" leads to
            // BCObservationPhotoPage. The wait for that page comes before pick hands it the file
            // path.
            session.Do("tap FrameTextCamera");
            session.Do("tap Take photo");
            session.ShowWhen("page BCObservationPhotoPage");
            session.Do("pick " + file);
        }

        /// <summary>
        /// Returns the document with that id, or null once it is gone; B9's last assert relies on
        /// the null.
        /// </summary>
        static JObject Find(PhoneSession session, string collection, string id) => session.Server.Store.Locked(s => s.Find(collection, id));

        /// <summary>
        /// The most recently added document of the collection, which the tests read as what the app
        /// just sent.
        /// </summary>
        static JObject Last(PhoneSession session, string collection) => session.Server.Store.Locked(s => (JObject)s.Collection(collection).Last);

        /// <summary>
        /// Content fields form an array of items with a path and a value array. Text takes the
        /// first item whose path matches, then the first entry of its value. For example,
        /// "description" gives an observation's text. First throws when no field has that path.
        /// </summary>
        static string Text(JObject content, string path) => (string)content["fields"].First(f => (string)f["path"] == path)["value"].First;

        [Fact]
        public void B1_enter_the_bottom_bar_and_leave()
        {
            using var session = Open("/btc", "BCHomePage");
            // Each tab switches pages inside the bottom bar, and the wait on a heading confirms
            // which page is showing.
            session.Do("tap ExploreTab");
            Assert.Contains("PEOPLE", session.ShowWhen("page BCExplorePage"));
            session.Do("tap ActivityTab");
            Assert.Contains("CONTRIBUTIONS", session.ShowWhen("page BCActivityPage"));
            session.Do("tap HomeTab");
            session.ShowWhen("page BCHomePage");
            // Back from BCHomePage leaves the module and returns to the app's own HomePage.
            session.Do("back");

            Assert.Contains("page HomePage", session.ShowWhen("page HomePage"));
        }

        [Fact]
        public void B2_home_counters_translation_and_onboarding()
        {
            using var session = Open("/btc", "BCHomePage");
            var home = session.ShowWhen("Popular observations");
            // A counter renders as two labels, value then caption, so the expected text joins them
            // with a newline: 10 observations come from the seeds.
            Assert.Contains("label: 10\nlabel: Observations", home);
            Assert.Contains("Rest areas are too small at lunch time", home);
            // The wait is on a sentence that shows only after the translate icon has swapped the
            // texts.
            session.Do("tap ic_translatable_bc_white");
            session.ShowWhen("Huge cardboard boxes for small products.");
            session.Do("tap ic_info_bc_white");

            // The info icon opens the onboarding carousel on its first of three slides.
            Assert.Contains("carousel SlidesCarousel: 1/3", session.ShowWhen("page BCOnBoardingPage"));
        }

        [Fact]
        public void B3_explore_a_category_and_a_subcategory()
        {
            using var session = Open("/btc/explore", "BCExplorePage");
            // The counts in parentheses follow the chosen filter: 10 with none, 5 under PEOPLE, 2
            // under TRAINING, and the rest-area observation is not among those 2.
            session.ShowWhen("(10)");
            session.Do("tap PEOPLE");
            Assert.Contains("WELLBEING", session.ShowWhen("(5)"));
            session.Do("tap TRAINING");

            Assert.DoesNotContain("Rest areas are too small", session.ShowWhen("(2)"));
        }

        [Fact]
        public void B4_search_filter_and_open_a_result()
        {
            using var session = Open("/btc/explore", "BCExplorePage");
            session.Do("tap ic_search_bc_white");
            session.Do("type SearchEntry rest");
            // The query "rest" finds two items, and the projects filter narrows them to the
            // lunch-shifts project. Clearing the filter brings back both, and the observation
            // among them is opened.
            session.ShowWhen("2 results");
            session.Do("tap FilterProjectsButton");
            Assert.Contains("Lunch shifts", session.ShowWhen("1 results"));
            session.Do("tap FilterAllButton");
            session.ShowWhen("2 results");
            session.Do("tap Rest areas are too small at lunch time");

            // The observation detail includes the group's official response.
            Assert.Contains("We are enlarging the rest areas", session.ShowWhen("page BCObservationDetailPage"));
        }

        [Fact]
        public void B5_notifications_open_an_idea()
        {
            using var session = Open("/btc/notifications", "BCActivityPage");
            session.ShowWhen("New official response");
            // The notification is tapped by its Spanish text and opens the idea detail.
            session.Do("tap En la sala de descanso no hay sitio para todos a la hora de comer.");

            Assert.Contains("Staggered lunch shifts of 30 minutes", session.ShowWhen("page BCSingleIdeaDetailPage"));
            // Afterwards every stored notification is marked read, not only the one tapped.
            Assert.All(session.Server.Store.Locked(s => s.Collection("boostthechange-notifications").ToList()), n => Assert.True((bool)n["read"]));
        }

        [Fact]
        public void B6_projects_by_category_and_detail()
        {
            using var session = Open("/btc/projects", "BCProjectsPage");
            session.Do("tap SPACES");
            // SPACES leaves one project row, and VIEW ALL clears the filter back to all three
            // seeded projects.
            Assert.Contains("list MainList: 1 rows", session.ShowWhen("1 rows"));
            session.Do("tap VIEW ALL");
            session.ShowWhen("3 rows");
            session.Do("tap Lunch shifts");
            session.ShowWhen("page BCProjectDetailPage");
            session.Do("tap DETAILS");
            // DETAILS expands the project's owner, goals, statistics and status. The wait is on
            // the owner's name from the seed.
            var detail = session.ShowWhen("Luc Martin");

            Assert.Contains("Happier teams", detail);
            Assert.Contains("STATISTICS", detail);
            Assert.Contains("STATUS: PILOT", detail);
        }

        [Fact]
        public void B7_participate_with_an_evidence_and_edit_it()
        {
            // Project 36023 is the one whose participation StartEvidence walks into.
            using var session = Open("/btc/project/36023", "BCProjectDetailPage");
            StartEvidence(session);
            session.Do("type ExpandableEditor A shoe box for a pair of socks");
            session.Do("tap ButtonNext");
            Assert.Contains("Thank you for participating!", session.ShowWhen("page BCFinishPage"));
            session.Do("tap FINISH");
            // After FINISH the participation detail shows the user. The three-dots menu then
            // offers to edit the participation just sent.
            session.ShowWhen("DEMO USER");
            session.Do("tap ic_bc_three_dots_bc_white");
            session.Do("tap EDIT PARTICIPATION");
            session.ShowWhen("Edit participation");
            session.Do("type ExpandableEditor A shoe box for one pair of socks");
            session.Do("tap ButtonNext");

            Assert.Contains("A shoe box for one pair of socks", session.ShowWhen("page BCParticipationDetailPage"));
            // The screen and the last stored evidence both carry the edited description.
            Assert.Equal("A shoe box for one pair of socks", (string)Last(session, "boostthechange-evidences")["description"]);
        }

        // Project "Right-size boxes": its participation open, a photo taken for a new evidence.
        static void StartEvidence(PhoneSession session)
        {
            // Runs from the project page to BCCreateEvidencePage and adds a photo there. Callers
            // then type the description and tap ButtonNext.
            session.Do("tap +");
            session.Do("tap +");
            session.Do("tap Photograph a box you opened today");
            session.ShowWhen("page BCParticipationDetailPage");
            session.Do("tap NextButton");
            session.ShowWhen("page BCCreateEvidencePage");
            TakePhoto(session);
        }

        [Fact]
        public void B8_create_an_observation()
        {
            using var session = Open("/btc", "BCHomePage");
            // The first observation goes through the OTHERS subcategory, which asks for a new
            // subcategory name in a popup before the photo.
            session.Do("tap PlusButton");
            session.ShowWhen("Choose a category");
            session.Do("tap SPACES");
            session.Do("tap OTHERS");
            session.ShowWhen("page BCNewSubcategoryPopupPage");
            session.Do("type Placeholder Changing rooms");
            session.Do("tap ActionButton");
            TakePhoto(session);
            session.Do("tap ButtonNext");
            // Checks the screen at once after ButtonNext, without waiting for text.
            Assert.Contains("page BCCreateObservationPage", session.Do("show"));
            session.Do("type ExpandableEditor The changing room has no mirror");
            session.Do("tap OFFICES");
            session.Do("tap EVERY DAY");
            session.Do("tap ButtonNext");
            // The upload page lists similar observations, here the seeded lockers one. With none
            // selected, RightLabel goes straight to the finish page.
            Assert.Contains("The staff lockers are too small", session.ShowWhen("page BCUploadObservationPage"));
            session.Do("tap RightLabel");
            Assert.Contains("Thank you for your observation!", session.ShowWhen("page BCFinishPage"));
            session.Do("tap FINISH");
            session.Do("tap ActivityTab");
            // In the activity list, the new observation's image reference contains "upload-".
            Assert.Contains("upload-", session.ShowWhen("The changing room has no mirror"));

            var observation = Last(session, "boostthechange-contents");
            Assert.Equal("The changing room has no mirror", Text(observation, "description"));
            // At least one stored tag must start with "boostthechange.".
            Assert.Contains(observation["tagIds"], t => ((string)t).StartsWith("boostthechange."));

            // A second observation starts with no subcategory chosen, joins a similar group, and a refused text says so.
            session.Do("tap HomeTab");
            // This time no subcategory is chosen after SPACES, and the photo comes right after.
            session.Do("tap PlusButton");
            session.Do("tap SPACES");
            TakePhoto(session);
            session.Do("type ExpandableEditor A stupid mirror");
            session.Do("tap ButtonNext");
            Assert.Contains("page BCCreateObservationPage", session.Do("show"));
            session.Do("tap OFFICES");
            session.Do("tap ButtonNext");
            session.ShowWhen("page BCUploadObservationPage");
            session.Do("tap ic_circle_bc_white");
            // Tapping the circle marks the observation created above as selected, so RightLabel
            // now leads to the join page.
            Assert.Contains("OFFICES | image: ic_circle_filled_bc_white | label: The changing room has no mirror", session.Do("show"));
            session.Do("tap RightLabel");
            session.ShowWhen("page BCJoinObservationUploadingPage");
            session.Do("tap ButtonPublish");
            // The text holds a forbidden word, so the server refuses it and the app shows its
            // generic send error.
            Assert.Contains("The form could not be sent. Please try again.", session.ShowWhen("page BCPopupPage"));
        }

        [Fact]
        public void B9_observation_group_join_edit_and_delete()
        {
            using var session = Open("/btc/observation/" + RestArea, "BCObservationDetailPage");
            // The group detail opens on its first of three cards; the wait is on a country label.
            Assert.Contains("carousel Cards: 1/3", session.ShowWhen("SPAIN"));
            session.Do("tap JoinButton");
            session.Do("tap AddObservationButton");
            session.ShowWhen("You are joining");
            TakePhoto(session);
            session.Do("type ExpandableEditor Only six chairs for twenty people");
            session.Do("tap ButtonNext");
            session.ShowWhen("page BCJoinObservationUploadingPage");
            session.Do("tap ButtonPublish");
            Assert.Contains("ADD IDEA", session.ShowWhen("page BCFinishPage"));
            // Joining tags the new contribution with the group's id.
            Assert.Contains("boostthechange." + RestArea, Last(session, "boostthechange-contents")["tagIds"].Select(t => (string)t));

            session.Do("open inetapp://open?url=/btc/observation/7a5c2d19-lockers");
            session.ShowWhen("The staff lockers are too small");
            session.Do("tap ic_bc_three_dots_bc_white");
            session.Do("tap EDIT OBSERVATION");
            session.Do("type ExpandableEditor The staff lockers have no room for a backpack.");
            session.Do("tap ButtonNext");
            session.ShowWhen("The staff lockers have no room");
            // 36022 is the stored id of the seeded lockers observation, and the edit changes its
            // description in place.
            Assert.Equal("The staff lockers have no room for a backpack.", Text(Find(session, "boostthechange-contents", "36022"), "description"));
            session.Do("tap ic_bc_three_dots_bc_white");
            session.Do("tap REMOVE OBSERVATION");
            session.Do("tap REMOVE");
            session.ShowWhen("page BCHomePage");

            // Once removed, the observation is gone from the store and the app is back on
            // BCHomePage.
            Assert.Null(Find(session, "boostthechange-contents", "36022"));
        }

        [Fact]
        public void B10_ideas_create_edit_and_delete()
        {
            using var session = Open("/btc/idea/" + RestArea, "BCIdeaDetailPage");
            session.ShowWhen("Staggered lunch shifts of 30 minutes");
            // A new idea answers three questions, each saved on its own, before UploadButton sends
            // it.
            session.Do("tap ADD IDEA");
            session.Do("tap What is the solution?");
            session.Do("type Placeholder Folding benches along the corridor");
            session.Do("tap SaveButton");
            session.Do("tap What are the goals?");
            session.ShowWhen("Happier teams");
            session.Do("tap image#2");
            session.Do("tap SaveButton");
            session.Do("tap What impact will it have?");
            session.Do("type Placeholder Ten more seats per store");
            session.Do("tap SaveButton");
            session.Do("tap UploadButton");
            session.ShowWhen("page BCFinishPage");
            session.Do("tap FINISH");
            // The new idea adds a second card next to the seeded one.
            Assert.Contains("carousel Cards: 1/2", session.ShowWhen("Folding benches along the corridor"));
            session.Do("tap ic_options_bc_white");
            session.Do("tap EDIT IDEA");
            session.Do("tap Folding benches along the corridor");
            session.Do("type Placeholder Folding stupid benches");
            session.Do("tap SaveButton");
            session.Do("tap UploadButton");
            // The forbidden word gets the edit refused. After the popup closes, the refused text
            // is still in the form, so it is tapped and retyped.
            Assert.Contains("The form could not be sent. Please try again.", session.ShowWhen("page BCPopupPage"));
            session.Do("tap CloseButton");
            session.Do("tap Folding stupid benches");
            session.Do("type Placeholder Folding benches and two tables");
            session.Do("tap SaveButton");
            session.Do("tap UploadButton");
            session.ShowWhen("Folding benches and two tables");
            // The last stored content is this idea, with its solution field holding the accepted
            // text.
            Assert.Equal("Folding benches and two tables", Text(Last(session, "boostthechange-contents"), "solution"));
            session.Do("tap ic_options_bc_white");
            session.Do("tap REMOVE IDEA");
            session.Do("tap REMOVE");

            // After removal only the seeded idea's text remains on the page.
            Assert.DoesNotContain("Folding benches", session.ShowWhen("Staggered lunch shifts of 30 minutes"));
        }

        // The harmless mistake the server checks: a forbidden word in an evidence is refused, the app says the form
        // could not be sent, and nothing is kept.
        [Fact]
        public void An_evidence_with_a_forbidden_word_is_refused()
        {
            using var session = Open("/btc/project/36023", "BCProjectDetailPage");
            StartEvidence(session);
            session.Do("type ExpandableEditor A stupid box");
            session.Do("tap ButtonNext");

            Assert.Contains("The form could not be sent. Please try again.", session.ShowWhen("page BCPopupPage"));
            // Two evidences are stored after the refusal, so nothing was added for the refused
            // evidence.
            Assert.Equal(2, session.Server.Store.Locked(s => s.Collection("boostthechange-evidences").Count));
        }
    }
}
