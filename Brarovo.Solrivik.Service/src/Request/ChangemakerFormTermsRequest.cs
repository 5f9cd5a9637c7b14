/*
 * Builds a GraphQL mutation that creates a published content in the given structure holding one
 * checkbox field, accepted, set to true, and returns its id.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Utils;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Request
{
    public class ChangemakerFormTermsRequest : GraphQLRequest
    {
        public string StructureId { get; set; }

        public override string Query => @"mutation ($content: ContentInput!) {
                          content(content: $content) {
                            id
                          }
                        }";

        /// <summary>
        /// Variables is rebuilt on every read, so the locale, the stored screen name and the
        /// current time are taken at that moment. The .Result call blocks the calling thread until
        /// the secure storage read finishes. Only hyphens in the locale are replaced, so pt-BR
        /// becomes pt_BR. The title joins the screen name and a yyyyMMddhhmmss timestamp with a
        /// hyphen.
        /// </summary>
        public override object Variables => new
        {
            content = new
            {
                language = LocalizeService.GetLocale().Replace("-","_"),
                status = "PUBLISHED",
                structureId = StructureId,
                version = new Model.ContentGraphQL.Version
                {
                    Title = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName + "-" + DateTime.Now.ToString("yyyyMMddhhmmss"),
                    Language =  LocalizeService.GetLocale().Replace("-", "_"),
                    ContentFields =  new List<Field>{
                        new CheckBoxField()
                        {
                            Path = "accepted",
                            Translatable = false,
                            Value = new List<bool>{true},
                            InputType = "TEXT"
                        }
                    }
                }
            }
        };

        public ChangemakerFormTermsRequest(string structureId)
        {
            StructureId = structureId;
        }
    }
}
