/*
 * Builds a mutation that creates and publishes, under the given structure, a content item whose
 * single checkbox field, accepted, holds true. The input is rebuilt on every read of Variables
 * from the current locale, the stored login data and the clock. Two reads can therefore give
 * different titles.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Utils;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZCHFormTermsRequest : GraphQLRequest
    {
        public string StructureId { get; set; }

        public override string Query => @"mutation ($content: ContentInput!) {
                          content(content: $content) {
                            id
                          }
                        }";

        public override object Variables
        {
            get
            {
                return new
                {
                    content = new
                    {
                        defaultLanguage = LocalizeService.GetLocale().Replace("-", "_"),
                        state = "PUBLISHED",
                        structureId = StructureId,
                        version = new Version()
                        {
                            Title = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName + "-" + System.DateTime.Now.ToString("yyyyMMddhhmmss"),
                            Language = LocalizeService.GetLocale().Replace("-", "_"),
                            ContentFields = new List<Field>()
                            {
                                new CheckBoxField()
                                {
                                    Path = "accepted",
                                    Translatable = false,
                                    Value = new List<bool>{ true },
                                    InputType = "TEXT"
                                }
                            }
                        }
                    }
                };
            }
        }

        public ZCHFormTermsRequest(string structureId)
        {
            StructureId = structureId;
        }
    }
}
