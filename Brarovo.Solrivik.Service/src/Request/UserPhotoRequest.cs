/*
 * Builds a GraphQL mutation that updates a user photo. The MediaInfo object is passed as the
 * PhotoMedia input variable, and the mutation reads back the id and the photo's id and url.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Request
{
    public class UserPhotoRequest : GraphQLRequest
    {
        public MediaInfo MediaInfo { get; set; }
        public override string Query => @"mutation ($photoMedia: PhotoMedia!){
                          updateUserPhoto(photoMedia: $photoMedia){
                            id
                            photoMedia{
                              id
                              url
                            }
                          }
                        }";
        public override object Variables => new
        {
            photoMedia = MediaInfo
        };

        /// <summary>
        /// Starts MediaInfo with Id set to a fixed literal string. The property is settable and
        /// Variables reads it on each access, so a MediaInfo assigned later replaces it in the
        /// variables object.
        /// </summary>
        public UserPhotoRequest() : base() => MediaInfo = new MediaInfo { Id = "variables.photoMedia.id"};
    }
}
