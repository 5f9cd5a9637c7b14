// Stand-in for the app's back-ends: core GraphQL fields of the signed-in user (the GECO user
// of 012 OwnGecoUserRequest and GecoUserUpdateAppLanguageRequest), answered from the store's
// users collection (data/users.json).

using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class CoreArea : IArea
    {
        public void Resolvers(Schema schema)
        {
            // me { ... }: the signed-in user (never the password).
            schema.Query("me", call => Users.Public(call.User));

            // updateAppLanguage(appLanguage: $language) { appLanguage }: keeps the user's language.
            schema.Mutation("updateAppLanguage", call =>
            {
                var user = call.User;
                user["appLanguage"] = call.Required("appLanguage");
                return Users.Public(user);
            });
        }
    }
}
