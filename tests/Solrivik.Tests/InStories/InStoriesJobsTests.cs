/*
 * Exercises the InStories module through a phone session driven by text commands, against the
 * server's seeded InStories data. Each test starts a session with Open, which signs in as demo and
 * opens an InStories route, after an optional setUp that prepares the phone's data folder. The
 * test then waits for screen text with See and taps or types controls by name. Some tests also
 * change or read the server's store directly. Dispose runs after each test and clears the static
 * site header value, so one test's value does not carry into the next.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Solrivik.Tests.InStories
{
    // InStories on the phone against the server's instories-* seeds, as a user does them.
    public class InStoriesJobsTests : System.IDisposable
    {
        // ISRootPage puts the site header of every later GraphQL call to "instories"; a new process starts without it.
        public void Dispose() => Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.CurrentSiteValue = null;

        // Signed in, past the onboarding, InStories opened by its route: the feed.
        static PhoneSession Open(string route = "/instories", System.Action<Solrivik.Phone.Phone> setUp = null)
        {
            // setUp is handed to PhoneSession.Start; I6 uses it to place a photo in the phone's
            // DCIM folder.
            var session = PhoneSession.Start(setUp: setUp);
            session.SignIn("demo", "demo1234");
            session.ShowHome();
            // The route defaults to the feed; other tests open search, the profile or a post
            // detail directly.
            session.Do("open inetapp://open?url=" + route);
            return session;
        }

        // The screen once it shows text (20 s at most); fails when it never does.
        static string See(PhoneSession session, string text)
        {
            var screen = session.ShowWhen(text);
            // The extra Contains makes a screen without the text fail here, with the text named in
            // the message.
            Assert.Contains(text, screen);
            return screen;
        }

        [Fact]
        public void I1_the_tabs_open_their_pages_and_close_leaves_the_module()
        {
            using var session = Open();
            // The feed's caption label shows the tips text of its first post.
            Assert.Contains("FeedCaption: Tips: tag your posts", See(session, "page ISFeedPage"));
            session.Do("tap searchButton");
            See(session, "page ISSearchPage");
            session.Do("tap notificationButton");
            See(session, "page ISNotificationPage");
            session.Do("tap profileButton");
            Assert.Contains("FullNameLabel: Demo User", See(session, "page ISProfilePage"));
            session.Do("tap FeedButton");
            See(session, "page ISFeedPage");
            // LeftIcon closes the module and returns to the app's HomePage.
            session.Do("tap LeftIcon");
            See(session, "page HomePage");
        }

        [Fact]
        public void I2_the_feed_pages_and_refreshes_hides_private_posts_a_like_counts_and_caption_links_open_their_pages()
        {
            using var session = Open();
            var screen = See(session, "page ISFeedPage");
            // The feed lists 13 rows, and the seeded private post is not among them.
            Assert.Contains("13 rows", screen);
            Assert.DoesNotContain("Private life", screen);
            Assert.Contains("FeedAuthor: instories_team | label FeedOptions: … | image FeedImage: http://127.0.0.1", screen);
            // Liking the first post swaps the icon to the red one and raises its count to 2.
            session.Do("tap ic_likeZDT.png");
            Assert.Contains("ic_like_red2.png | label FeedLikes: 2 | image: ic_comment.png | label FeedComments: 0 | label FeedCaption: Tips", See(session, "FeedLikes: 2 | image: ic_comment.png | label FeedComments: 0 | label FeedCaption: Tips"));
            // Pulled down, the feed is read again: a post edited meanwhile shows its new caption.
            session.Server.Store.Locked(s => s.Find("instories-contents", "1")["body"] = "Morning tea with the team @demo");
            session.Do("swipe down FeedFlowListView");
            See(session, "FeedCaption: Morning tea with the team @demo");
            // Hashtags and mentions in captions can be tapped: #travel opens its hashtag page and
            // @demo the profile.
            session.Do("tap #travel");
            Assert.Contains("label: #travel", See(session, "page ISHashtagPage"));
            session.Do("back");
            session.Do("tap @demo");
            Assert.Contains("FullNameLabel: Demo User", See(session, "page ISProfilePage"));
        }

        [Fact]
        public void I3_a_comment_and_an_answer_with_mentions_show_in_the_detail_and_a_comment_is_reported()
        {
            using var session = Open();
            See(session, "page ISFeedPage");
            session.Do("tap ic_comment.png#13");
            Assert.Contains("Looks great @laura_g", See(session, "page ISFeedDetailPage"));
            session.Do("type EditorComment Great shot @marco_r #coffee");
            session.Do("tap SendLabel");
            // Sending raises the post's comment count to 3.
            See(session, "CommentsLabel: 3");
            session.Do("tap Reply#2");
            session.Do("type EditorComment @marco_r agreed");
            session.Do("tap SendLabel");
            // The answer keeps its mention in the shown text.
            Assert.Contains("label: @marco_r agreed", See(session, "@marco_r agreed"));
            session.Do("tap Report#2");
            See(session, "page ISCommentReportPage");
            session.Do("type ReportComment Offensive");
            session.Do("tap Send");
            // A comment report is confirmed once a reason is typed and sent.
            See(session, "Thank you for your report.");
            session.Do("open inetapp://open?url=/instories/hashtag/coffee");
            See(session, "label: #coffee");
            // ImageLeft opens a post whose caption carries #coffee.
            session.Do("tap ImageLeft");
            Assert.Contains("AuthorLabel: laura_g", See(session, "CaptionLabel: Friday #coffee"));
            session.Do("type EditorComment Happy Friday");
            session.Do("tap SendLabel");
            See(session, "CommentsLabel: 1");
            session.Do("tap Reply");
            session.Do("type EditorComment @laura_g same here");
            session.Do("tap SendLabel");
            See(session, "label: @laura_g same here");
            // Once the answer is sent, the next text is a new comment of the post, not a second answer.
            session.Do("type EditorComment Nice colours");
            session.Do("tap SendLabel");
            // The count goes from 1 to 2 although three texts were sent, so the answer does not
            // add to CommentsLabel.
            See(session, "CommentsLabel: 2");
        }

        // The rule I3/I6 rest on: a text with a forbidden word is refused with its code (1200), nothing is added.
        [Fact]
        public void A_comment_with_a_forbidden_word_gets_the_error_and_is_not_added()
        {
            using var session = Open("/instories/detail/1");
            // The post starts with 2 comments; after the refusal it still shows 2 and no label
            // with the refused text.
            See(session, "CommentsLabel: 2");
            session.Do("type EditorComment you idiot");
            session.Do("tap SendLabel");
            // The error dialog shows the refusal code together with its message.
            Assert.Contains("The text contains forbidden words", See(session, "Error 1200"));
            session.Do("tap OK");
            Assert.DoesNotContain("label: you idiot", See(session, "CommentsLabel: 2"));
        }

        [Fact]
        public void I4_a_report_needs_a_reason_then_is_confirmed()
        {
            using var session = Open();
            See(session, "page ISFeedPage");
            session.Do("tap FeedOptions#1");
            session.Do("tap Report");
            See(session, "page ISFeedReportPage");
            session.Do("tap Send");
            // Sending with no reason keeps the report page open, which the immediate show
            // confirms.
            Assert.Contains("page ISFeedReportPage", session.Do("show"));
            session.Do("type ReportEditor Spam");
            session.Do("tap Send");
            See(session, "Thank you for your report.");
            session.Do("tap Accept");
            See(session, "page ISFeedPage");
        }

        [Fact]
        public void I5_an_edited_caption_keeps_its_mention_not_a_forbidden_word_and_a_deleted_post_leaves_the_feed()
        {
            using var session = Open();
            See(session, "page ISFeedPage");
            session.Do("tap FeedOptions#5");
            session.Do("tap Edit");
            See(session, "page ISFeedEditPage");
            session.Do("type EditorComment Edited, you idiot");
            session.Do("tap ic_checkbox_checked.png");
            // The checked-box icon saves the edit, and a forbidden word gets the not-allowed
            // message instead.
            See(session, "Your text contains words that are not allowed.");
            session.Do("tap OK");
            session.Do("tap FeedOptions#5");
            session.Do("tap Edit");
            session.Do("type EditorComment Edited with @laura_g #coffee");
            session.Do("tap ic_checkbox_checked.png");
            See(session, "FeedCaption: Edited with @laura_g #coffee");
            session.Do("tap FeedOptions#5");
            session.Do("tap Delete");
            See(session, "popup ISPopupPage");
            session.Do("tap ActionButton");
            // After the popup's ActionButton the feed shows 12 rows, one fewer than the 13 it
            // started with, and the deleted caption is gone.
            Assert.DoesNotContain("Edited with", See(session, "12 rows"));
        }

        [Fact]
        public void I6_a_chosen_photo_is_published_and_a_shared_image_opens_publishing()
        {
            using var session = Open(setUp: phone =>
            {
                Directory.CreateDirectory(Path.Combine(phone.DataFolder, "DCIM"));
                // The embedded bytes are written verbatim as a png in DCIM, where the photo
                // chooser then lists it by file name.
                File.WriteAllBytes(Path.Combine(phone.DataFolder, "DCIM", "IMG_0001.png"), System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVR4nGM44OCAFTEMLQkAYplQATyfsGkAAAAASUVORK5CYII="));
            });
            See(session, "page ISFeedPage");
            session.Do("tap AddContentOption");
            session.Do("tap Choose photo");
            See(session, "IMG_0001.png");
            // The gallery entry is tapped by its full path.
            session.Do("tap " + Path.Combine(session.Phone.DataFolder, "DCIM", "IMG_0001.png"));
            session.Do("tap ic_next_black.png");
            See(session, "label: Vintage");
            session.Do("tap (StreamImageSource)#3"); // the Vintage thumbnail: the filter is tapped on its image
            session.Do("tap ic_next_black.png");
            See(session, "page ISPublishCommentPhotoPage");
            session.Do("type \"Write a caption\" Breakfast with @marco_r #volunteering");
            session.Do("tap PUBLISH");
            Assert.Contains("FeedAuthor: demo", See(session, "FeedCaption: Breakfast with @marco_r #volunteering"));
            session.Do("tap #volunteering");
            Assert.Contains("label: #volunteering", See(session, "page ISHashtagPage"));
            session.Do("back");
            session.Do("tap @marco_r");
            See(session, "FullNameLabel: Marco Rossi");
            session.Do("tap profileButton");
            // The user's publication count reads 2 once this post is published.
            Assert.Contains("PublicationsCountLabel: 2", See(session, "PublicationsCountLabel: 2"));
            // The shareImage route carries a file URL after its path and opens publishing with
            // that image already in the filter view.
            session.Do("open inetapp://open?url=/instories/shareImage/file://" + Path.Combine(session.Phone.DataFolder, "DCIM", "IMG_0001.png"));
            See(session, "FilterPublishImage: (StreamImageSource)");
            session.Do("tap ic_next_black.png");
            session.Do("type \"Write a caption\" Shared, you idiot");
            session.Do("tap PUBLISH");
            // A shared image's caption goes through the same forbidden-word check as a chosen
            // photo.
            See(session, "Your text contains words that are not allowed.");
        }

        [Fact]
        public void I6_a_photo_taken_with_the_camera_goes_to_the_filters()
        {
            using var session = Open();
            See(session, "page ISFeedPage");
            session.Do("tap AddContentOption");
            session.Do("tap Take photo");
            See(session, "page ISPublishTakePhotoPage");
            session.Do("tap TakePhotoButton");
            // The camera button brings up a file picker, and the picked file is used as the photo.
            See(session, "picker: choose a photo");
            var photo = Path.Combine(session.Phone.DataFolder, "shot.png");
            File.WriteAllBytes(photo, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVR4nGM44OCAFTEMLQkAYplQATyfsGkAAAAASUVORK5CYII="));
            session.Do("pick " + photo);
            Assert.Contains("label: Vintage", See(session, "page ISPublishFilterPhotoPage"));
        }

        [Fact]
        public void I7_people_and_hashtags_are_found_and_a_hashtag_is_followed()
        {
            using var session = Open("/instories/search");
            See(session, "page ISSearchPage");
            session.Do("type Search laura");
            See(session, "Laura Gomez");
            // Typing again replaces the query, and "#cof" matches the #coffee hashtag.
            session.Do("type Search #cof");
            See(session, "#coffee");
            session.Do("tap #coffee");
            See(session, "page ISHashtagPage");
            session.Do("tap Follow");
            See(session, "button: Following");
        }

        [Fact]
        public void I8_a_profile_is_followed_then_unfollowed()
        {
            using var session = Open("/instories/search");
            See(session, "page ISSearchPage");
            session.Do("type Search marco");
            See(session, "Marco Rossi");
            session.Do("tap Marco Rossi");
            // An unfollowed profile hides its posts with this message. Following raises its
            // follower count from 0 to 1, and unfollowing, confirmed with ActionButton, brings it
            // back to 0.
            Assert.Contains("Follow this user to see their publications.", See(session, "FollowButton: Follow"));
            session.Do("tap FollowButton");
            Assert.Contains("FollowersCountLabel: 1", See(session, "UnFollowButton: Following"));
            session.Do("tap UnFollowButton");
            session.Do("tap ActionButton");
            Assert.Contains("FollowersCountLabel: 0", See(session, "FollowButton: Follow"));
            session.Do("tap profileButton");
            session.Do("tap FollowersCountLabel");
            // The user's own followers list gives each follower a button that shows whether they
            // are followed back.
            Assert.Contains("laura_g | button: Following", See(session, "marco_r | button: Follow"));
            session.Do("tap Follow");
            See(session, "marco_r | button: Following");
        }

        // The rule I8/I9 rest on: following a private profile is a request, its posts stay hidden until it is accepted.
        [Fact]
        public void Following_a_private_profile_waits_for_its_acceptance()
        {
            using var session = Open("/instories/search");
            See(session, "page ISSearchPage");
            session.Do("type Search ana");
            See(session, "Ana Perez");
            session.Do("tap Ana Perez");
            See(session, "FollowButton: Follow");
            session.Do("tap FollowButton");
            // A private profile turns Follow into Pending, counts no follower and lists no posts.
            var screen = See(session, "PendingButton: Pending");
            Assert.Contains("FollowersCountLabel: 0", screen);
            Assert.Contains("FlowListView: 0 rows", screen);
        }

        [Fact]
        public void I9_a_swiped_notification_is_deleted_and_a_follow_request_validated()
        {
            using var session = Open();
            See(session, "page ISFeedPage");
            session.Do("tap notificationButton");
            Assert.Contains("mentioned you in a publication.", See(session, "page ISNotificationPage"));
            // Swiping a notification left shows a trash button, and deleting leaves 4 rows without
            // the liked-photo entry.
            session.Do("swipe left liked your photo.");
            session.Do("tap ic_trash_white");
            Assert.DoesNotContain("liked your photo.", See(session, "list: 4 rows"));
            session.Do("tap Requests");
            See(session, "wants to follow you. | button: Accept");
            // Accepting a request turns that row's button into Follow.
            session.Do("tap Accept");
            See(session, "wants to follow you. | button: Follow");
            session.Do("tap All");
            // Pulling the All list down reloads it: the request row is gone and a
            // started-following row shows.
            session.Do("swipe down Laura Gomez");
            Assert.DoesNotContain("wants to follow you.", See(session, "Ana Perez | label Description: started following you."));
        }

        [Fact]
        public void I10_settings_show_the_legal_advices_deactivate_the_profile_and_export_its_data()
        {
            using var session = Open("/instories/profile");
            See(session, "page ISProfilePage");
            session.Do("tap ic_gear.png");
            See(session, "Accepted legal advices");
            session.Do("tap Accepted legal advices");
            See(session, "InStories privacy policy");
            session.Do("back");
            session.Do("tap ic_gear.png");
            // Deactivating returns to the profile, and the settings then offer Activate profile
            // instead.
            session.Do("tap Deactivate profile");
            See(session, "page ISProfilePage");
            session.Do("tap ic_gear.png");
            See(session, "Activate profile");
            session.Do("tap Export my data");
            session.Do("tap Export");
            session.Do("tap Download data");
            // The download path is read from the one screen line that starts with "downloaded: ";
            // Single throws if there is not exactly one such line.
            var export = See(session, "downloaded: ").Split('\n').Single(l => l.StartsWith("downloaded: ")).Substring("downloaded: ".Length).Trim();
            // The export lands under the files/InStories folder in the phone's data folder.
            Assert.StartsWith(Path.Combine(session.Phone.DataFolder, "files", "InStories"), export);
            using var zip = System.IO.Compression.ZipFile.OpenRead(export);
            // The zip's instories-data.json holds the signed-in user's name.
            Assert.Contains("\"username\": \"demo\"", new StreamReader(zip.GetEntry("instories-data.json").Open()).ReadToEnd());
        }
    }
}
