/*
 * Checks that setting NavigationProperties.Route rewrites old route forms into current ones. Each
 * test's constructor calls Forms.Init, which starts the app only when its kept session is not the
 * current phone.
 */
using Brarovo.Solrivik.Comun.Model;
using Xunit;

namespace Solrivik.Tests.Comun
{
    public class NavigationPropertiesTests
    {
        public NavigationPropertiesTests() => Forms.Init();

        [Theory]
        [InlineData("app.main.signin", "/login")]
        [InlineData("main/tablon", "/classifieds")]
        [InlineData("/news/detail/42", "/articles/detail/42")]
        [InlineData("/articles/x/42/video", "/articles/video/42")]
        [InlineData("/articles/x", "/articles/x")]
        [InlineData("/customTemplate/433927", "/qr")]
        [InlineData("/qr", "/qr")]
        [InlineData("/facilities/detail/7", "/facilities/detail/7")]
        [InlineData("/home", "/home")]
        public void Old_routes_are_rewritten_when_set(string route, string expected)
        {
            Assert.Equal(expected, new NavigationProperties { Route = route }.Route);
        }

        [Fact]
        public void A_news_route_too_short_to_rewrite_is_kept()
        {
            // "/news" alone has no detail segment to rewrite, so it comes back unchanged.
            Assert.Equal("/news", new NavigationProperties { Route = "/news" }.Route);
        }
    }
}
