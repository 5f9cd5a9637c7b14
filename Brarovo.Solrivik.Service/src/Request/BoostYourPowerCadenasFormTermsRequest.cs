/*
 * Submits a form content that records acceptance of terms. The mutation creates a published
 * content in the given structure, and its only field is the accepted checkbox set to true. The
 * server returns only the new content's id.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoostYourPowerCadenasFormTermsRequest : GraphQLRequest
    {
        public string StructureId { get; set; }

        public override string Query => @"mutation ($content: ContentInput!) {
                          content(content: $content) {
                            id
                          }
                        }";

        /// <summary>
        /// This object is built anew on every read, so the locale, the stored login data and the
        /// clock are read each time. Locale dashes become underscores, for example "es-ES" becomes
        /// "es_ES". The title is the stored screen name, a dash, and the current time as 14 digits;
        /// .Result waits synchronously for the stored data.
        /// </summary>
        public override object Variables => new
        {
            content = new
            {
                language = LocalizeService.GetLocale().Replace("-", "_"),
                mode = "PUBLISHED",
                structureId = StructureId,
                version = new Model.ContentGraphQL.Version
                {
                    Title = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName + "-" + DateTime.Now.ToString("yyyyMMddhhmmss"),
                    Language = LocalizeService.GetLocale().Replace("-", "_"),
                    ContentFields = new List<Field> {
                            new CheckBoxField()
                            {
                                // The path names the form field this value fills; its value is a
                                // list holding the single entry true.
                                Path = "accepted",
                                Translatable = false,
                                Value = new List<bool>
                                {
                                    true
                                },
                                InputType = "TEXT"
                            }
                        }
                }
            }
        };

        /// <summary>
        /// StructureId is public and settable, so it can still be changed before Variables is read.
        /// </summary>
        public BoostYourPowerCadenasFormTermsRequest(string structureId)
        {
            StructureId = structureId;
        }
    }
}
