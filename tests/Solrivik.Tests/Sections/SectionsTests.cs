using System.IO;
using System.Linq;
using Xunit;

namespace Solrivik.Tests.Sections
{
    // The sections, each as a user runs it on the phone against the server
    // (stubs/Server/Rest/SectionsArea.cs; Boards and Journal through Resolvers/SectionContentsArea.cs; seeds data/sections-*.json).
    public class SectionsTests
    {
        static PhoneSession SignedIn(string route)
        {
            var session = PhoneSession.Start();
            session.SignIn("demo", "demo1234");
            session.ShowHome();
            session.Do("open inetapp://open?url=" + route);
            return session;
        }

        // M1: list (likes, comments), detail, like, an empty comment not sent, comment, answer, reopened: delete the comment, report another's.
        [Fact]
        public void M1()
        {
            using var session = SignedIn("/articles");
            Assert.Contains("Title: New mobility plan for the campus | label Inlet: Shuttle buses and bike parking from May. | image: ic_like.png | label: 1 | image: ic_comments.png | label: 2", session.ShowWhen("ArticleListView: 3 rows"));
            session.Do("tap New mobility plan for the campus");
            session.ShowWhen("FlowListViewComments: 2 rows");

            session.Do("tap LikeGrid");
            Assert.Contains("image: ic_like_red.png\nlabel: 2", session.ShowWhen("ic_like_red.png"));
            // The comment count goes down to the comments and shows the comment box (it follows the first comment
            // only once the header has loaded, so it may not show by itself yet).
            session.Do("tap CommentsGrid");
            session.Do("tap ic_send_circle.png");
            session.Do("type ExpandableEditor I will come by bike");
            session.Do("tap ic_send_circle.png");
            var mine = "label: Demo User | image: ic_reply | label: A moment ago | label: I will come by bike";
            Assert.Contains(mine, session.ShowWhen(mine));

            session.Do("tap ic_reply#2");
            session.Do("type ExpandableEditor See you there");
            session.Do("tap ic_send_circle.png");
            Assert.Contains("label MessageLabel: See you there", session.ShowWhen("label MessageLabel: See you there"));
            // Reopened, one's own comment comes from the server and still offers Delete.
            session.Do("back");
            session.Do("tap New mobility plan for the campus");
            session.ShowWhen("FlowListViewComments: 4 rows");

            session.Do("tap OptionsCommentText");
            session.Do("tap Delete");
            session.ShowWhen("Do you want to delete this comment?");
            session.Do("tap ActionButton");
            Assert.DoesNotContain("I will come by bike", session.ShowWhen("FlowListViewComments: 3 rows"));

            session.Do("tap OptionsCommentText");
            session.Do("tap Report");
            session.ShowWhen("page ArticleReportCommentPage");
            session.Do("type ReportText Not about the article");
            session.Do("tap ReportButton");
            session.ShowWhen("page ArticleDetailPage");
            var stored = session.Server.Store.Locked(s => (
                s.Collection("sections-comments").Select(c => (string)c["msgBody"]).ToList(),
                s.Collection("sections-reports").Select(r => (string)r["reason"] + "@" + (string)r["messageId"]).ToList()));
            Assert.Equal(new[] { "Great news, the bikes were needed.", "Agreed!", "See you there" }, stored.Item1);
            Assert.Equal(new[] { "Not about the article@90001" }, stored.Item2);
        }

        // M2: boards by category, a board article with its gallery and documents (one downloaded), a comment; a board event.
        [Fact]
        public void M2()
        {
            using var session = SignedIn("/boards");
            session.ShowWhen("Warehouse safety week");
            session.Do("type Picker Logistics");
            Assert.Contains("list ScrollView: 1 rows", session.ShowWhen("ScrollView: 1 rows"));
            session.Do("type Picker Head office");
            session.ShowWhen("Spring concert");
            session.Do("tap New parking rules");
            Assert.Contains("label: Parking map", session.ShowWhen("page BoardArticlePage"));
            session.Do("tap Parking map");
            Assert.Contains("Documents/parking-map.pdf", session.ShowWhen("open file"));
            session.Do("type ExpandableEditor Where do motorbikes go?");
            session.Do("tap ic_send_circle.png");
            Assert.Contains("label: Demo User | image: ic_reply", session.ShowWhen("label: Where do motorbikes go?"));
            Assert.Equal("Where do motorbikes go?", session.Server.Store.Locked(s => (string)s.Find(Solrivik.Server.SectionContentsArea.Comments, "contentId", "34101")["value"]));
            session.Do("back");
            session.Do("tap Spring concert");
            Assert.Contains("label: Auditorium", session.ShowWhen("page BoardEventPage"));
        }

        // M5: the magazine searched by a word, an article opened, liked, a comment sent and deleted.
        [Fact]
        public void M5()
        {
            using var session = SignedIn("/journal/search");
            session.ShowWhen("page JournalSearchPage");
            session.Do("type Search logistics");
            Assert.Contains("list: 1 rows", session.ShowWhen("label: The new logistics hub"));
            session.Do("tap The new logistics hub");
            Assert.Contains("<p>Robots, solar roofs and 600 new jobs.</p>", session.ShowWhen("page JournalArticleDetailPage"));
            session.Do("tap ic_like.png");
            session.ShowWhen("ic_like_red.png");
            session.Do("type editor#1 Impressive roofs");
            session.Do("tap ic_send_circle.png");
            Assert.Contains("label: Demo User | image: ic_reply", session.ShowWhen("label: Impressive roofs"));
            session.Do("tap OptionsCommentText");
            session.Do("tap Delete");
            session.ShowWhen("Do you want to delete this comment?");
            session.Do("tap ActionButton");
            Assert.DoesNotContain("Impressive roofs", session.ShowWhen("list: 0 rows"));
            Assert.Equal(new[] { "demo" }, session.Server.Store.Locked(s => s.Find(Solrivik.Server.SectionContentsArea.Contents, "33911")["likes"].Select(l => (string)l).ToArray()));
        }

        // M12: a facility with its contacts (call, mail) and content sections (one opened, and back: listed once).
        [Fact]
        public void M12()
        {
            using var session = SignedIn("/facilities/detail/56001");
            var screen = session.ShowWhen("Reception desk");
            Assert.Contains("<p>Services open from 8:00 to 19:00.</p>", screen);
            session.Do("tap ContactPhoneNumberLabel");
            Assert.Contains("call +34981000100", session.ShowWhen("call +34981000100"));
            session.Do("tap ContactMailLabel");
            Assert.Contains("mail to reception@corporate.example", session.ShowWhen("mail to reception@corporate.example"));

            session.Do("tap CANTEEN");
            session.ShowWhen("page FacilitiesContentHtmlDetailPage");
            session.Do("back");
            Assert.Contains("19:00.</p>\nlabel: CANTEEN\nlabel: MEDICAL SERVICE\ntappable MenuButton", session.ShowWhen("page FacilitiesDetailPage"));
        }

        // M13: the offers of the list's class; mail, call and the conditions downloaded.
        [Fact]
        public void M13()
        {
            using var session = SignedIn("/moreless");
            var screen = session.ShowWhen("FlowListView: 3 rows");
            Assert.Contains("row 1: label: GYM MEMBERSHIP | label: 20% OFF THE YEARLY FEE | label: GO TO OFFER | label: MORE INFORMATION", screen);
            session.Do("tap GO TO OFFER");
            Assert.Contains("mail to offers@fitclub.example", session.ShowWhen("mail to offers@fitclub.example"));
            session.Do("tap GO TO OFFER#2");
            Assert.Contains("call +34900100200", session.ShowWhen("call +34900100200"));
            session.Do("tap MORE INFORMATION");
            Assert.Contains("open file " + Path.Combine(session.Phone.DataFolder, "files", "Documents", "52001-conditions.pdf"), session.ShowWhen("open file"));
        }

        // M14: intro, news carousel and banner; a like counted by the server and seen in all the news.
        [Fact]
        public void M14()
        {
            using var session = SignedIn("/solidarius");
            var screen = session.ShowWhen("MoreNewsButton");
            Assert.Contains("<p>Every year we support local projects chosen by you.</p>", screen);
            Assert.Contains("BannerImage: http://", screen);
            Assert.Contains("LikeNumber: 2", screen);
            session.Do("tap LikeImageButton");
            Assert.Contains("image LikeImageButton: ic_like_on.png\nlabel LikeNumber: 3", session.ShowWhen("LikeNumber: 3"));
            session.Do("tap MoreNewsButton");
            screen = session.ShowWhen("SolidarityNewsPage");
            Assert.Contains("label: Food bank collection | image LikeImageButton: ic_like_on.png | label LikeNumber: 3", screen);
            Assert.Contains("row 3: ", session.ShowWhen("row 3: "));
        }

        // M15: people found by a word; then the stores tab.
        [Fact]
        public void M15()
        {
            using var session = SignedIn("/search");
            session.ShowWhen("page SearchPage");
            session.Do("type Search communication");
            var screen = session.ShowWhen("Ana García López");
            Assert.Contains("list: 1 rows", screen);
            session.Do("tap ana.garcia@corporate.example");
            Assert.Contains("mail to ana.garcia@corporate.example", session.ShowWhen("mail to ana.garcia@corporate.example"));
            session.Do("type Search marineda");
            session.Do("tap Stores");
            Assert.Contains("label: 1002 - Brand Two | label: Marineda City", session.ShowWhen("Brand Two"));
        }

        // M16: a structured landing with its pills and shortcuts; a shortcut opens its route, its video the player;
        // the landing cards of a menu item's class.
        [Fact]
        public void M16()
        {
            using var session = SignedIn("/inlanding/59001");
            var screen = session.ShowWhen("Welcome to the campus");
            Assert.Contains("label: Benefits", screen);
            Assert.Contains("label: Facilities", screen);
            session.Do("tap OFFERS");
            Assert.Contains("page MorelessListPage", session.ShowWhen("page MorelessListPage"));
            session.Do("back");
            session.ShowWhen("page InLandingPage");
            session.Do("tap ic_play.png");
            Assert.Contains("page VideoPage", session.ShowWhen("page VideoPage"));
            session.Do("back");
            session.OpenMenuItem("CAMPUS");
            Assert.Contains("LandingListView: 2 rows", session.ShowWhen("LandingListView: 2 rows"));
        }

        // M17: the infographic with its documents list.
        [Fact]
        public void M17()
        {
            using var session = SignedIn("/documents/54001/700");
            var screen = session.ShowWhen("list: 2 items");
            Assert.Contains("label TitleLabel: Your data, your rights", screen);
            Assert.Contains("row 1: image Image: ic_pdf | label: Privacy policy", screen);
            Assert.Contains("web HybridWebView: (html)", screen);
        }

        // M18: a custom template page, its HTML composed from the article.
        [Fact]
        public void M18()
        {
            using var session = SignedIn("/customTemplate/55001");
            Assert.Contains("web HybridWebView: (html)", session.ShowWhen("label TitleLabel: Welcome pack"));
        }

        // M21: a video article in the video viewer.
        [Fact]
        public void M21()
        {
            using var session = SignedIn("/video/57001");
            Assert.Contains("page VideoPage", session.ShowWhen("Our year in one minute"));
        }
    }
}
