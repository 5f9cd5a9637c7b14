  /*
   * Builds the GraphQL mutation that updates an existing idea. It sends the same content input as
   * idea creation plus the content id and the original publish date. Answers are paired with fixed
   * field paths by position, the structure id comes from configuration, and the single tag id is
   * wrapped in a list. The version's language follows the content's default language. The version
   * title is rebuilt from the stored screen name and the current time each time Variables is read.
   */
  using System.Collections.Generic;
  using System.Linq;
  using Brarovo.Solrivik.BoostTheChange.Service.Model;
  using Brarovo.Solrivik.Comun.Model;
  using Brarovo.Solrivik.Comun.Services;
  using Brarovo.Solrivik.Service.Utils;
  
  namespace Brarovo.Solrivik.BoostTheChange.Service
  {
    public class BCEditIdeaRequest : GraphQLRequest
    {
        /// <summary>
        /// Paths are paired with ideaFields by index in the order the constructor adds them, so the
        /// caller must send answers in that order: solution first and link ninth.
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
        public List<string> Categories { get; set; }
        public List<string> IdeaFieldPaths { get; set; }
        public List<string> IdeaFields { get; set; }
        public string ContentId { get; set; }
        public string DefaultLanguage { get; set; }
        public string PublishDate { get; set; }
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
        /// The id is what separates this input from a create through the same mutation, and
        /// PublishDate is null when the constructor got no date. As in creation, IdeaFields drives
        /// the loop, so at most nine answers fit. With fewer answers, the trailing paths are not
        /// sent.
        /// </summary>
        public override object Variables => new
        {
            content = new
            {
                id = ContentId,
                publishDate = PublishDate,
                defaultLanguage = DefaultLanguage,
                status = "PUBLISHED",
                structureId = StructureId,
                categoriesId = Categories,
                tagsId = TagsId,
                versions = new Version {
                    Title = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName + "-" + System.DateTime.Now.ToString("yyyyMMddhhmmss"),
                    Language = DefaultLanguage,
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
        /// Unlike BCCreateIdeaRequest, there is no separate language argument. defaultLanguage is
        /// used both for the content and for its version.
        /// </summary>
        public BCEditIdeaRequest(List<string> ideaFields, List<string> categories, string uuid, string contentId, 
                                    string defaultLanguage, System.DateTime? publishDate)
        {
            StructureId = ConfigurationFacade.Configuration.BoostTheChange["ideaStructureId"].ToString();
            Categories = categories;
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
            ContentId = contentId;
            DefaultLanguage = defaultLanguage;
            // The quoted separators make the dashes and colons literal whatever the culture. The
            // hours use a 24-hour clock and no offset is added, so five past two in the afternoon
            // with nine seconds ends in T14:05:09. A null date stays null.
            PublishDate = publishDate?.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
        }
    }
  }
