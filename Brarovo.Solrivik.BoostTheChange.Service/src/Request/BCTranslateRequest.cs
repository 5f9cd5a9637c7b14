/*
 * Builds a GraphQL mutation that asks the server to auto-translate chosen fields of one content
 * item into a target language, returning each path with its translated key/value pairs. Content
 * id, target language and paths are fixed at construction and passed unchanged into Variables.
 */
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;
using System;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCTranslateRequest : GraphQLRequest
    {
        public string ContentId { get; private set; }

        public string TargetLang { get; private set; }
        
        /// <summary>
        /// Maps to [String]!, so the array itself must be present while its elements may be null.
        /// </summary>
        public string[] Path { get; private set; }

        public override string Query
        {
            get
            {
                // The key/value pairs under translation.value have the same shape as
                // TranslatableValue, which TranslatedField wraps.
                return @"mutation contentAutoTranslation($contentId: String!, $targetLang: String!, $path: [String]!) {
                          contentAutoTranslation(contentId: $contentId, targetLang: $targetLang, path: $path) {
                            path
                            translation  {
                              value  {
                                key
                                value
                              }
                            }
                          }
                        }
                        ";
            }
        }

        public override object Variables
        {
            get
            {
                return new
                {
                    contentId = ContentId,
                    targetLang = TargetLang,
                    path = Path
                };
            }
        }

        public BCTranslateRequest(string contentId, string targetLang, string[] path)
        {
            this.ContentId = contentId;
            this.TargetLang = targetLang;
            // Stores the caller's array reference without copying, so later changes to that array
            // show up in Variables.
            this.Path = path;
        }
    }
}
