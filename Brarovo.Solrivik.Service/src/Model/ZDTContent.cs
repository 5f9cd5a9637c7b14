/*
 * Extends a post content model with JSON-mapped title and priority properties, lets it be built
 * from an existing PostContent, and defines value equality. Equality first compares the shared
 * scalar properties of the post, then walks the nested field structure under Content. Only the
 * first top-level field set is examined, and its inner groups are compared position by position.
 * Equals(object) requires the exact runtime type and then delegates to the typed Equals.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Brarovo.Solrivik.Service.Model
{
    public class ZDTContent : PostContent
    {
        [JsonProperty("title")]
        public string title { get; set; }

        [JsonProperty("priority")]
        public string Priority { get; set;}

        public ZDTContent() { }

        /// <summary>
        /// Copies the base properties of the given post. The title and Priority properties are not
        /// copied and stay null. The post must not be null, because its members are read directly.
        /// </summary>
        public ZDTContent(PostContent post)
        {
            ContentId = post.ContentId;
            PublishDate = post.PublishDate;
            CountComments = post.CountComments;
            AllowsComments = post.AllowsComments;
            CountLikes = post.CountLikes;
            AllowsComments = post.AllowsComments;
            ILike = post.ILike;
            IFavourite = post.IFavourite;
            DefaultLanguage = post.DefaultLanguage;
            Author = post.Author;
            Tags = post.Tags;
            Comments = post.Comments;
            Content = post.Content;
        }

        /// <summary>
        /// Returns true only when the scalar properties match and the nested content matches as
        /// well. At each nesting level, both sides being null counts as equal, while exactly one
        /// side being null leaves the result false.
        /// </summary>
        public bool Equals(ZDTContent other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            bool result = false;

            // A mismatch in any of these properties skips the content walk entirely and leaves
            // result false.
            if (ContentId == other.ContentId &&
                PublishDate == other.PublishDate &&
                CountComments == other.CountComments &&
                AllowsComments == other.AllowsComments &&
                CountLikes == other.CountLikes &&
                ILike == other.ILike &&
                IFavourite == other.IFavourite &&
                DefaultLanguage == other.DefaultLanguage &&
                Author == other.Author &&
                Tags == other.Tags)
            {
                if(Content != null && other.Content != null)
                {
                    if(Content.ContentFields != null && other.Content.ContentFields != null)
                    {
                        // Only the first entry of each side's ContentFields list takes part in the
                        // comparison; any later entries are ignored.
                        var myFields = Content.ContentFields.FirstOrDefault();
                        var otherFields = other.Content.ContentFields.FirstOrDefault();

                        if (myFields != null && otherFields != null)
                        {
                            if (myFields.ContentFields != null && otherFields.ContentFields != null)
                            {
                                var myInnerFields = myFields.ContentFields.ToList();
                                var otherInnerFields = otherFields.ContentFields.ToList();

                                if (myInnerFields != null && otherInnerFields != null)
                                {
                                    // Inner groups are paired by index, so the same groups in a
                                    // different order compare unequal.
                                    if (myInnerFields.Count() == otherInnerFields.Count())
                                    {
                                        for (int i = 0; i < myInnerFields.Count(); i++)
                                        {
                                            var count = 0;
                                            if (myInnerFields[i].Count() != otherInnerFields[i].Count())
                                                return false;

                                            foreach(var field in myInnerFields[i])
                                            {
                                                // Fields are paired by position through ElementAt.
                                                // For each pair, the first Value entry, the Media
                                                // count and the first Media URL must all match.
                                                // Because of the null-conditional access, a missing
                                                // Value or Media on both sides compares equal.
                                                if (field.Value?.FirstOrDefault() != otherInnerFields[i].ElementAt(count).Value?.FirstOrDefault())
                                                    return false;

                                                if(field.Media?.Count() != otherInnerFields[i].ElementAt(count).Media?.Count())
                                                    return false;

                                                if (field.Media?.FirstOrDefault()?.Url != otherInnerFields[i].ElementAt(count).Media?.FirstOrDefault()?.Url)
                                                    return false;

                                                count++;

                                                // result becomes true only after at least one field
                                                // pair passes. For example, if both sides hold zero
                                                // inner groups, or only empty groups, the loop sets
                                                // nothing and the method returns false.
                                                result = true;
                                            }
                                        }
                                    }
                                    else
                                        if (myInnerFields == null && otherInnerFields == null)
                                        result = true;
                                }
                                else
                                if (myInnerFields == null && otherInnerFields == null)
                                    result = true;
                            }
                            else
                                if (myFields.ContentFields == null && otherFields.ContentFields == null)
                                result = true;

                        }
                        else
                        if (myFields == null && otherFields == null)
                            result = true;
                    }
                    else
                        if (Content.ContentFields == null && other.Content.ContentFields == null)
                        result = true;
                }
                else 
                    if (Content == null && other.Content == null)
                     result = true;
            }
                
            return result;
        }

        /// <summary>
        /// Because the runtime types must match exactly, a base PostContent or a further derived
        /// instance never equals this object here.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((ZDTContent)obj);
        }
    }
}
