  /*
   * Builds the GraphQL mutation that creates an idea as published content, pairing each answer in
   * the caller's list with a fixed field path by position. The constructor reads the structure id
   * from configuration and wraps the single tag id in a list. Variables is evaluated on each
   * access and builds the content input, including a version title made from the stored screen
   * name and the current time. The query asks back for the new content's author, dates, categories
   * and text fields.
   */
  using System.Collections.Generic;
  using System.Linq;
  using Brarovo.Solrivik.BoostTheChange.Service.Model;
  using Brarovo.Solrivik.Comun.Model;
  using Brarovo.Solrivik.Comun.Services;
  using Brarovo.Solrivik.Service.Utils;
  
  namespace Brarovo.Solrivik.BoostTheChange.Service
  {
    public class BCCreateIdeaRequest : GraphQLRequest
    {
        /// <summary>
        /// These paths are paired with ideaFields in the order the constructor adds them. For
        /// example, ideaFields[0] is stored under solution and ideaFields[8] under link.
        /// </summary>
        private const string SOLUTION = "solution";
        private const string IMPACT = "impact";
        private const string INSPIRATION = "inspiration";
        private const string NEEDS = "needs";
        private const string BUDGET = "budget";
        private const string WHO = "who";
        private const string TIME = "time";
        private const string RISKS = "risks";
        private const string LINK = "link";

        public string StructureId { get; set; }
        public string Language { get; set; }
        public List<string> Categories { get; set; }
        public List<string> IdeaFieldPaths { get; set; }
        public List<string> IdeaFields { get; set; }
        public List<string> TagsId { get; set; }

        public override string Query => @"mutation($content:ContentInput!) {
                          content(content:$content) {
                            id
                            author {
                              id
                              username
                              firstName
                              photoMedia {
                                id
                                url
                              }
                            }
                            defaultLanguage
                            publishDate
                            createDate
                            categoriesId 
                            contentVersionScope {
                              title
                              contentFields {
                                __typename
                                ... on IContentField {
                                  path
                                }
                                ... on ContentFieldText {
                                  value
                                  path
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// ContentFields loops over IdeaFields, so its count decides how many paths are used: three
        /// answers fill solution, impact and inspiration only. More than nine answers would index
        /// past IdeaFieldPaths and throw. The title reads login data from secure storage and blocks
        /// on it each time Variables is read, then appends a hyphen and fourteen digits of local
        /// time.
        /// </summary>
        public override object Variables => new
        {
            content = new
            {
                defaultLanguage = Language,
                status = "PUBLISHED",
                structureId = StructureId,
                categoriesId = Categories,
                tagsId = TagsId,
                versions = new Version {
                    Title = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName + "-" + System.DateTime.Now.ToString("yyyyMMddhhmmss"),
                    Language = Language,
                    ContentFields = Enumerable.Range(0, IdeaFields.Count).Select(i => new TextField {
                        Path = IdeaFieldPaths[i],
                        Value = new List<string> {
                            IdeaFields[i]
                        },
                        InputType = "TEXT"
                    }).ToList()
                }
            }
        };

        /// <summary>
        /// The uuid becomes the only tag id. The categories and ideaFields lists are stored as
        /// references, not copies, so later changes by the caller show up in Variables.
        /// </summary>
        public BCCreateIdeaRequest(List<string> ideaFields, List<string> categories, string language, string uuid)
        {
            // The structure id comes from configuration, so every idea created through this
            // request uses the same content structure.
            StructureId = ConfigurationFacade.Configuration.BoostTheChange["ideaStructureId"].ToString();
            Categories = categories;
            Language = language;
            IdeaFieldPaths = new List<string>();
            IdeaFieldPaths.Add(SOLUTION);
            IdeaFieldPaths.Add(IMPACT);
            IdeaFieldPaths.Add(INSPIRATION);
            IdeaFieldPaths.Add(NEEDS);
            IdeaFieldPaths.Add(BUDGET);
            IdeaFieldPaths.Add(WHO);
            IdeaFieldPaths.Add(TIME);
            IdeaFieldPaths.Add(RISKS);
            IdeaFieldPaths.Add(LINK);
            IdeaFields = ideaFields;
            
            TagsId = new List<string>();
            TagsId.Add(uuid);
        }
    }
  }
