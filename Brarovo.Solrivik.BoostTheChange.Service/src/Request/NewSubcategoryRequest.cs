/*
 * Sends a mutation that creates a content item in the given structure, already marked PUBLISHED,
 * and asks back only for its new id. The item's version holds two non-translatable text fields,
 * description and parentId, each stored as a one-element list. The version title is built inside
 * the Variables getter from the stored login screen name and the current local time, so each read
 * of Variables yields a new title.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Utils;
using System;
using System.Collections.Generic;
using Version = Brarovo.Solrivik.Service.Model.ContentGraphQL.Version;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class NewSubcategoryRequest : GraphQLRequest
    {
        public String StructureId { get; set; }

        public String Description { get; set; }

        public String Language { get; set; }

        public String ParentId { get; set; }

        public override String Query
        {

            get
            {
                return
                    @"mutation ($content: ContentInput!) {
                          content(content: $content) {
                            id
                          }
                        }";

            }
        }

        public override Object Variables
        {

            get
            {
                // Reading the stored "login-data" entry through .Result blocks the calling thread
                // until the read completes. The title is the screen name, a hyphen and a
                // fourteen-digit yyyyMMddhhmmss time stamp.
                return new
                {
                    content = new
                    {
                        defaultLanguage = Language,
                        status = "PUBLISHED",
                        structureId = StructureId,
                        version = new Version
                        {
                            Title = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName + "-" + DateTime.Now.ToString("yyyyMMddhhmmss"),
                            Language = Language,
                            ContentFields = new List<Field>()
                            {
                                new TextField
                                {
                                    // Both values go in as plain TEXT inputs under these paths,
                                    // each wrapped in a one-element list because Value is a list
                                    // of strings.
                                    Path = "description",
                                    Translatable= false,
                                    Value = new List<String>(){ Description },
                                    InputType = "TEXT",
                                }, 
                                new TextField
                                {
                                    Path = "parentId",
                                    Translatable = false,
                                    Value = new List<String>(){ ParentId },
                                    InputType = "TEXT",
                                }
                            },
                        }
                    },
                };
            }


        }

        #region Constructor

        /// <summary>
        /// Parameters are stored as given, with no null checks. The language serves both as the
        /// content's default language and as the version language.
        /// </summary>
        public NewSubcategoryRequest(String structureId, String description, String laguage, String parentId) : base()
        {
            this.StructureId = structureId;
            this.Description = description;
            this.Language = laguage;
            this.ParentId = parentId;
        }

        #endregion
    }
}
