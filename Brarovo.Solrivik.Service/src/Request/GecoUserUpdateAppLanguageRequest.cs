/*
 * Builds a GraphQL mutation that sets the app language to the given string and reads back the
 * stored appLanguage. Language has a public setter and Variables reads it on each access, so a
 * value assigned after construction is the one placed in the variables.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    public class GecoUserUpdateAppLanguageRequest : GraphQLRequest
    {
        public string Language { get; set; }
        public override string Query => @"mutation ($language: String!) {
                          updateAppLanguage(appLanguage: $language)
                            {
                                appLanguage
                            }
                        }";
        public override object Variables => new
        {
            language = Language
        };

        public GecoUserUpdateAppLanguageRequest(string language) => Language = language;
    }
}
