/*
 * Signs in once per test, opens a section by its route, walks it as a user would, and checks the
 * outcome both on the screen and in the server's store. The helpers share one pattern: they send a
 * command, then poll with ShowWhen until an expected text shows. ShowWhen gives back the last
 * screen after 30 seconds when the text never appears, so each test still asserts on what it gets.
 * Store reads go through Locked and return their results as snapshots.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Solrivik.Server;
using Xunit;

namespace Solrivik.Tests.Sections
{
    // The 006 sections against the server's SectionContentsArea, each run from the home as a user would.
    public class SectionContentSitesTests
    {
        /// <summary>
        /// Every test starts from a fresh session and the home page. The caller owns the session
        /// and disposes it through `using`.
        /// </summary>
        static PhoneSession SignedIn()
        {
            var session = PhoneSession.Start();
            session.SignIn("demo", "demo1234");
            session.ShowHome();
            return session;
        }

        /// <summary>
        /// Opens a route through the app's deep link and waits for the named page. It returns that
        /// screen, so callers can assert on it directly.
        /// </summary>
        static string Open(PhoneSession session, string route, string page)
        {
            session.Do("open inetapp://open?url=" + route);
            return session.ShowWhen("page " + page);
        }

        /// <summary>
        /// Sends "wait" between the tap and the polling. The returned screen holds `expected` only
        /// if it appeared within the timeout.
        /// </summary>
        static string Tap(PhoneSession session, string target, string expected)
        {
            session.Do("tap " + target);
            session.Do("wait");
            return session.ShowWhen(expected);
        }

        /// <summary>
        /// OfType skips any entry of the collection that is not a JObject. The array is built
        /// inside the lock, so later asserts read a snapshot without holding it.
        /// </summary>
        static JObject[] Comments(PhoneSession session, string contentId) => session.Server.Store.Locked(store =>
            store.Collection(SectionContentsArea.Comments).OfType<JObject>().Where(c => (string)c["contentId"] == contentId).ToArray());

        /// <summary>
        /// The content is looked up by id; the caller reads the returned JObject after the lock is
        /// released.
        /// </summary>
        static JObject Content(PhoneSession session, string id) => session.Server.Store.Locked(store => store.Find(SectionContentsArea.Contents, id));

        [Fact]
        public void M3_FashionWorld_sections_detail_like_and_comment()
        {
            using var session = SignedIn();
            var screen = Open(session, "/fashionworld", "FashionWorldPage");
            // The test waits for one text and then asserts on another, so both must be on the same
            // screen.
            Assert.Contains("Autumn runway recap", session.ShowWhen("Coco Chanel"));

            screen = Tap(session, "Behind the atelier", "page FashionDetailCarouselPage");
            Assert.Contains("A day with the pattern makers", screen);
            Assert.Contains("ic_like_red.png", Tap(session, "LikeGrid", "ic_like_red.png"));
            session.Do("tap CommentsGrid");
            session.Do("type ExpandableEditor Lovely pieces");
            session.Do("tap ic_send_circle.png");
            // No screen text is waited for after this send, so "wait" comes before the store is
            // read.
            session.Do("wait");

            Assert.Contains("demo", Content(session, "33162")["likes"].Select(l => (string)l));
            Assert.Contains(Comments(session, "33162"), c => (string)c["value"] == "Lovely pieces" && (string)c["userId"] == "1");

            // Opening the summary route directly checks that this route leads to a page and that
            // its link reaches the article.
            Open(session, "/fashionworld/summary/33190", "FashionSummaryPage");
            Assert.Contains("label TitleLabel: Autumn runway recap", Tap(session, "Read article", "Loved the oversized coats"));
        }

        [Fact]
        public void M6_JoinLife_topic_index_and_comment()
        {
            using var session = SignedIn();
            Assert.Contains("Episode 1", Open(session, "/joinlife", "JoinLifeHomePage"));

            Assert.Contains("CARE FOR FIBER", Tap(session, "Index", "page JoinLifeTopicSelectionPage"));
            var screen = Tap(session, "Care for water", "What is Join Life?");
            Assert.Contains("Care for water episode", screen);
            Tap(session, "CommentsButton", "page JoinLifeCommentsPage");
            session.Do("type CommentEditor Count me in");
            session.Do("tap SendImage");

            Assert.Contains("Count me in", session.ShowWhen("Count me in"));
            Assert.Contains(Comments(session, "34112"), c => (string)c["value"] == "Count me in");
        }

        [Fact]
        public void M7_Locals_section_article_comment_and_delete()
        {
            using var session = SignedIn();
            Open(session, "/locals", "LocalsHomePage");
            // The FOOD filter must show its article and hide the other one, which belongs to
            // another category.
            var screen = Tap(session, "FOOD", "Octopus, three ways");
            Assert.DoesNotContain("A choir in the warehouse", screen);

            // The show output puts each element on its own line, so matching both lines joined by
            // "\n" checks that they are adjacent and in order.
            var text = "label: Locals\nlabel HtmlContent: <p>Octopus, three ways, told by colleagues.</p>";
            Assert.Contains(text, Tap(session, "Octopus, three ways", text));
            session.Do("type ExpandableEditor Tried it at home");
            session.Do("tap ic_send_circle.png");
            session.ShowWhen("Tried it at home");
            // Single means exactly one comment is stored for this content after one send.
            Assert.Single(Comments(session, "33862"));

            Tap(session, "OptionsCommentText", "popup ActionSheetPopup");
            Tap(session, "Delete", "popup");
            session.Do("tap Yes");
            // The list must be empty after the delete is confirmed with Yes, and the store must
            // hold no comment for this content.
            Assert.Contains("ArticleFlowListView: 0 rows", session.ShowWhen("ArticleFlowListView: 0 rows"));
            Assert.Empty(Comments(session, "33862"));
        }

        [Fact]
        public void M8_Stayawake_collections_and_article()
        {
            using var session = SignedIn();
            Assert.Contains("Night shift essentials", Open(session, "/stayawake", "SAHomePage"));

            var screen = Tap(session, "Collections", "WINTER CAPSULE");
            Assert.Contains("The winter capsule", screen);
            Assert.DoesNotContain("Night shift essentials", screen);
            Assert.Contains("The winter capsule", Tap(session, "The winter capsule", "page SAArticleDetailPage"));
            session.Do("back");
            // The RESORT filter must show zero rows, so the winter article from the other
            // collection is absent.
            Assert.DoesNotContain("The winter capsule", Tap(session, "RESORT", "SAArticlesFlowListView: 0 rows"));
        }

        [Fact]
        public void M9_TravelIn_city_places_detail_and_rating()
        {
            using var session = SignedIn();
            // The phone's position is set before the city list loads, and the order of the cities
            // is then asserted against it.
            session.Do("locate 43.37 -8.40");
            var screen = Open(session, "/travelin", "TravelInPage");
            screen = session.ShowWhen("MADRID");
            // The screen is passed as the failure message, so a wrong order prints the whole
            // screen.
            Assert.True(screen.IndexOf("A CORUNA") < screen.IndexOf("MADRID"), screen);
            Assert.Contains("By the sea", Tap(session, "A CORUNA", "page TravelInCityPage"));

            screen = Tap(session, "Eat in", "Pulperia A Marisqueria");
            Assert.DoesNotContain("Hotel Riazor", screen);
            screen = Tap(session, "Pulperia A Marisqueria", "page TravelInPlaceDetailCarouselPage");
            Assert.Contains("+34981000001", screen);
            Tap(session, "4", "popup TravelInRatingPopup");

            // Tapping the fifth star stores 5 under the user's name in the content's "ratings"
            // object, and the screen shows the new value.
            Assert.Contains("label: 4.5", Tap(session, "StartImage5", "4.5"));
            Assert.Equal(5, (int)Content(session, "33362")["ratings"]["demo"]);

            // A place without comments: its line opens the comment box, and the first comment sent replaces it.
            Open(session, "/travelin", "TravelInPage");
            Assert.Contains("The capital", Tap(session, "MADRID", "page TravelInCityPage"));
            Tap(session, "Feel in", "Museo del Prado");
            screen = Tap(session, "Museo del Prado", "label: Be the first to give your opinion");
            // Before the comment line is tapped, the page shows no send button.
            Assert.DoesNotContain("ic_send_circle.png", screen);
            Assert.Contains("ic_send_circle.png", Tap(session, "Be the first to give your opinion", "ic_send_circle.png"));
            session.Do("type editor Loved the Goyas");
            screen = Tap(session, "ic_send_circle.png", "label: Loved the Goyas");
            Assert.Contains(Comments(session, "33364"), c => (string)c["value"] == "Loved the Goyas");
            Assert.DoesNotContain("Be the first to give your opinion", screen);
        }

        [Fact]
        public void M10_ZH_tabs_customer_care_and_article_comment()
        {
            using var session = SignedIn();
            Assert.Contains("A stay in Lisbon", Open(session, "/zhtaqc", "ZHStayPage"));
            // The stay tab lists exactly one article; the next tab must replace it.
            Assert.Contains("ZHStayArticlesFlowListView: 1 rows", session.ShowWhen("A stay in Lisbon"));
            Assert.DoesNotContain("A stay in Lisbon", Tap(session, "Hotels", "Hotel suites we love"));
            Assert.Contains("Thirty days, free of charge", Tap(session, "Customer care", "page ZHCustomerCarePage"));
            Assert.Contains("Linen season", Tap(session, "Trends", "page ZHTrendsPage"));

            Tap(session, "Linen season", "page ZHArticleDetailPage");
            session.Do("type ExpandableEditor Want these sheets");
            session.Do("tap ic_send_circle.png");
            session.ShowWhen("Want these sheets");
            Assert.Contains(Comments(session, "33461"), c => (string)c["value"] == "Want these sheets");
        }

        [Fact]
        public void M11_Challenge_video_home_changemaker_status_and_post_answer()
        {
            using var session = SignedIn();
            Assert.Contains("Zero challenge", Open(session, "/zarachallenge", "ZCHVideoPage"));
            Assert.Contains("Bike to work", Tap(session, "ContinueButton", "page ZCHHomePage"));
            // The expected text runs from the answer template through the first commenter's row,
            // so the comments page has loaded with its rows in place.
            var screen = Tap(session, "No plastic week", "thisJoinLifeAnswerTemplate | image: ic_profile.png | label: Luis Perez");
            Assert.Contains("label: Ana Lopez | tappable GridOptionsCommentButton | label OptionsCommentText: … | label: Day 3 and going strong", screen);
            // An empty comment is not sent; one written is listed and counted, a reply answers Ana's comment.
            session.Do("tap SendImage");
            session.Do("type CommentEditor Refill stations on every floor");
            session.Do("tap SendImage");
            // The count of 3 next to the title means the send before any typing added no comment,
            // and the typed one did.
            Assert.Contains("label: No plastic week\nlabel: 3", session.ShowWhen("Refill stations on every floor"));
            session.Do("tap Reply#2");
            session.Do("type CommentEditor Good luck with day 4");
            session.Do("tap SendImage");
            session.ShowWhen("label MessageLabel: Good luck with day 4");
            Assert.Contains("ic_like_red.png | label: 20/11/2026 | label: · | label LikesCounter: 1 like", Tap(session, "LikeImage#2", "LikesCounter: 1 like"));
            // Demo's own comment is deleted through its options; Ana's is reported.
            Tap(session, "OptionsCommentText", "popup ActionSheetPopup");
            Tap(session, "Delete", "Do you want to delete this comment?");
            // Deleting the user's own seeded comment brings the count back to 2.
            Assert.DoesNotContain("I bring my own cup now", Tap(session, "ActionButton", "label: No plastic week\nlabel: 2"));
            Tap(session, "OptionsCommentText", "popup ActionSheetPopup");
            Tap(session, "Report", "page ZCHReportCommentPage");
            session.Do("type ReportEditor Not about the challenge");
            Tap(session, "ReportButton", "page ZCHCommentsPage");
            // Stored comments are read as "value@parentId". A comment with no parentId gives an
            // empty string, for example "Day 3 and going strong@". The reply sent above is stored
            // with parent 90601.
            Assert.Equal(new[] { "Day 3 and going strong@", "Same here, no bottles at my desk@90601", "Refill stations on every floor@", "Good luck with day 4@90601" },
                Comments(session, "33710").Select(c => (string)c["value"] + "@" + (string)c["parentId"]));
            // The like on comment 90601 and the report are both read under one lock.
            var stored = session.Server.Store.Locked(s => (s.Find(SectionContentsArea.Comments, "90601")["likes"].Select(l => (string)l).ToList(),
                s.Collection(SectionContentsArea.Reports).Select(r => (string)r["siteId"] + "@" + (string)r["entityId"] + "@" + (string)r["text"]).ToList()));
            Assert.Equal(new[] { "demo" }, stored.Item1);
            Assert.Equal(new[] { "zch@90601@Not about the challenge" }, stored.Item2);

            Open(session, "/zaradearteam/instants/post/33650", "ZDTPostDetailPage");
            Tap(session, "Reply", "page ZDTPostDetailPage");
            // The answer is long enough to be folded behind "See more".
            var answer = "Glad you like them, they took three weeks of work and many late nights in the studio, and the colours came out the way we planned";
            session.Do("type CommentEditor " + answer);
            session.Do("tap SendImage");
            // While folded, the full answer must not be on the screen.
            Assert.DoesNotContain(answer, session.ShowWhen("See more"));
            // A long answer opens on "See more" and folds again on "See less".
            Assert.Contains(answer + " See less", Tap(session, "See more", "See less"));
            Assert.DoesNotContain(answer, Tap(session, "See less", "See more"));
            Assert.Contains(Comments(session, "33650"), c => (string)c["value"] == answer && (string)c["parentId"] == "90701");

            Open(session, "/changemaker", "ChangemakerHomePage");
            Assert.Contains("Challenge three", session.ShowWhen("Challenge two"));
            Assert.Contains("What to do and why", Tap(session, "Challenge two", "page ChallengeTwoLandingPage"));
            // ChallengeButton opens a hybrid web page whose screen text carries the form path.
            Assert.Contains("/web/changemaker/form2", Tap(session, "ChallengeButton", "page HybridWebPage"));

            session.Do("back");
            Open(session, "/changemaker/challenge3/34013", "ChallengeThreeLandingPage");
            Assert.Contains("/web/changemaker/form3", Tap(session, "ChallengeButton", "/web/changemaker/form3"));
            // Single demands exactly one content with this structureId. Its title must end in a
            // dash followed by 14 digits, and its first "accepted" field must be "true".
            var terms = session.Server.Store.Locked(store => store.Collection(SectionContentsArea.Contents).OfType<JObject>().Single(c => (string)c["structureId"] == "34004"));
            Assert.Matches(@"-\d{14}$", (string)terms["title"]);
            Assert.Equal("true", (string)terms["fields"]["accepted"][0]);
        }

        [Fact]
        public void An_empty_comment_is_not_sent()
        {
            using var session = SignedIn();
            Open(session, "/locals/article/33860", "LocalsArticleDetailPage");
            // The editor receives only spaces, which must count as empty.
            session.Do("type ExpandableEditor    ");
            session.Do("tap ic_send_circle.png");
            session.Do("wait");

            // The store still holds exactly one comment for this content, so nothing was added.
            Assert.Single(Comments(session, "33860"));
        }
    }
}
