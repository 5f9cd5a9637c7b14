/*
 * Builds a GraphQL query that loads a form definition: its id, name, the oneAnswerPerUser,
 * iCanAnswer, literalButton and confirmation values, and its structure fields. Each field reports
 * __typename so the caller can choose between plain fields, selectors and groups. Groups nest up
 * to three levels, and each deeper level asks for fewer properties.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Every read of Variables wraps the same StructureId, so one instance always asks for the same
    /// form.
    /// </summary>
    public class FormRequest : GraphQLRequest
    {
        /// <summary>
        /// StructureId is passed as the id argument of form, through $structureId.
        /// </summary>
        public string StructureId { get; }

        /// <summary>
        /// name and path come back for every field kind at every level. At the first level, plain
        /// fields return type, repeatable, required, multilineText and key-value options. Selectors
        /// return multiple, isRadioButton, selOptions and, through withImages and selImages, image
        /// entries with key, text and media id, path and url. At the second level plain fields lose
        /// options, while selectors keep the same selection. At the third level only plain fields
        /// are read, without multilineText or options, so selectors or groups placed there return
        /// only __typename.
        /// </summary>
        public override string Query => @"query ($structureId: String!) {
                          form(id: $structureId) {
                            id
                            name
                            oneAnswerPerUser
                            iCanAnswer
                            literalButton
                            confirmation
                            structureFields {
                              __typename
                              ... on StructureField {
                                name
                                type
                                path
                                repeatable
                                required
                                multilineText
                                options{
                                    value
                                    key
                                }
                                
                              }
                              ... on StructureFieldSelector {
                                name
                                path
                                repeatable
                                multiple
                                required
                                isRadioButton
                                selOptions {
                                  key
                                  value
                                }
                                withImages
                                selImages{
                                    key
                                    text
                                    media {
                                        id
                                        path
                                        url
                                    }
                                }
                              }
                              ... on StructureFieldGroup {
                                name
                                path
                                repeatable
                                structureFields {
                                  __typename
                                  ... on StructureField {
                                    name
                                    type
                                    path
                                    repeatable
                                    required
                                    multilineText
                                  }
                                  ... on StructureFieldSelector {
                                    name
                                    path
                                    repeatable
                                    multiple
                                    required
                                    isRadioButton
                                    selOptions {
                                      key
                                      value
                                    }
                                    withImages
                                    selImages{
                                        key
                                        text
                                        media {
                                            id
                                            path
                                            url
                                    }
                                }
                                  }
                                  ... on StructureFieldGroup {
                                    name
                                    path
                                    repeatable
                                    structureFields {
                                      __typename
                                      ... on StructureField {
                                        name
                                        type
                                        path
                                        repeatable
                                        required
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// The property name structureId must match $structureId, declared String!, so StructureId
        /// must be set.
        /// </summary>
        public override object Variables => new { structureId = StructureId };

        /// <summary>
        /// The constructor stores the id; the query text and the depth of nesting it reads are
        /// fixed.
        /// </summary>
        public FormRequest(string structureId)
        {
            StructureId = structureId;
        }
    }
}
