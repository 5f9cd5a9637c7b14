/*
 * Checks how RouterUtils builds base URLs from the loaded configuration and tells URLs apart by
 * the base they start with. The constructor starts the app through Forms.Init, so
 * ConfigurationFacade holds the configuration of the app's environment.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xunit;

namespace Solrivik.Tests.Comun
{
    public class RouterUtilsTests
    {
        public RouterUtilsTests() => Forms.Init();

        [Fact]
        public void Base_urls_come_from_the_configuration()
        {
            var general = ConfigurationFacade.Configuration.General;

            // The GraphQL base is inetmobileKey, then com, then the fixed "/inetgeco/1/graphql"
            // path.
            Assert.Equal((string)general["inetmobileKey"] + general["com"] + "/inetgeco/1/graphql", RouterUtils.GetBaseUrlGraphQL());
            Assert.StartsWith(RouterUtils.GetBaseUrl(), RouterUtils.GetBaseUrlLiferay());
        }

        [Fact]
        public void Urls_are_told_apart_by_their_configured_base()
        {
            Assert.True(RouterUtils.IsGraphQLUrl(RouterUtils.GetBaseUrlGraphQL()));
            // Any path under the inetgeco prefix of the base counts as GraphQL, not only the
            // graphql endpoint itself.
            Assert.True(RouterUtils.IsGraphQLUrl(RouterUtils.GetBaseUrl() + "/inetgeco/1/media/3"));
            Assert.False(RouterUtils.IsGraphQLUrl(RouterUtils.GetBaseUrlLiferay()));
            Assert.True(RouterUtils.IsPublicUrl(RouterUtils.GetPublicBaseUrlGraphQL()));
            Assert.False(RouterUtils.IsPublicUrl(RouterUtils.GetBaseUrlGraphQL()));
        }

        [Fact]
        public void Image_paths_become_graphql_media_urls()
        {
            // The error image name is carried into the built media URL.
            var url = "/documents/1/logo.png".GetGraphQLUrlImage(RouterUtils.ErrorImageEnum.app_64);

            Assert.StartsWith(RouterUtils.GetBaseUrl(), url);
            Assert.Contains("app_64", url);
        }
    }
}
