/*
 * Drives one signed-in user through the Inquietos section on a phone app talking to an in-process
 * server, then checks the server's store directly. Each step polls the screen text with ShowWhen
 * until an expected fragment appears. At the end, likes, comments and reports are read under the
 * store's lock to confirm that the taps reached the server.
 */
using System.Linq;
using Solrivik.Server;
using Xunit;

namespace Solrivik.Tests.Sections
{
    // Inquietos on the phone against the server: the site inet calls of Inquietos
    // (stubs/Server/Resolvers/InquietosArea.cs, seeds data/inquietos-*.json) next to AccountArea's own calls on that site.
    public class InquietosTests
    {
        // M4: list, detail, like, an empty comment not sent, comment, delete it, report another's (empty report not sent).
        [Fact]
        public void M4()
        {
            using var session = PhoneSession.Start();
            session.SignIn("demo", "demo1234");
            session.ShowHome();
            session.Do("open inetapp://open?url=/inquietos");
            Assert.Contains("label Title: Luis Pérez", session.ShowWhen("ArticleListView: 2 rows"));
            session.Do("tap Marta Souto");
            Assert.Contains("label: The north face of Pena Forcada.", session.ShowWhen("What a view from the top!"));

            session.Do("tap ic_like.png");
            // The red icon and a count of 2 must appear together, so the like changes the icon and
            // the counter on the same screen.
            Assert.Contains("image: ic_like_red.png\nlabel: 2", session.ShowWhen("ic_like_red.png"));
            // This first send comes before anything is typed, so it covers the empty comment; the
            // store count at the end proves it was never stored.
            session.Do("tap ic_send_circle.png");
            session.Do("type editor#1 I want to try it");
            session.Do("tap ic_send_circle.png");
            Assert.Contains("label: Demo User | image: ic_reply", session.ShowWhen("label: I want to try it"));

            session.Do("tap OptionsCommentText#2");
            session.Do("tap Delete");
            session.ShowWhen("Do you want to delete this comment?");
            session.Do("tap ActionButton");
            Assert.DoesNotContain("I want to try it", session.ShowWhen("list: 2 rows"));

            session.Do("tap OptionsCommentText");
            session.Do("tap Report");
            session.ShowWhen("page InquietosReportCommentPage");
            session.Do("tap ReportButton");
            // The screen is read at once with Do("show"), not waited for, so the assertion checks
            // that an empty report leaves the report page open.
            Assert.Contains("page InquietosReportCommentPage", session.Do("show"));
            session.Do("type ReportEditor Not about the article");
            session.Do("tap ReportButton");
            session.ShowWhen("page InquietosDetailPage");
            // All three values are taken in one Locked call, so they come from one state of the
            // store; Item1 to Item3 follow the tuple's order.
            var stored = session.Server.Store.Locked(s => (
                s.Find(SectionContentsArea.Contents, "32311")["likes"].Select(l => (string)l).ToList(),
                s.Collection(SectionContentsArea.Comments).Count(c => (string)c["siteId"] == "inet"),
                s.Collection(SectionContentsArea.Reports).Select(r => (string)r["siteId"] + "@" + (string)r["entityId"] + "@" + (string)r["text"]).ToList()));
            Assert.Equal(new[] { "ana", "demo" }, stored.Item1);
            // The comment written was deleted and the empty one was never stored, so only the
            // other inet comments remain.
            Assert.Equal(2, stored.Item2);
            Assert.Equal(new[] { "inet@32391@Not about the article" }, stored.Item3);
        }
    }
}
