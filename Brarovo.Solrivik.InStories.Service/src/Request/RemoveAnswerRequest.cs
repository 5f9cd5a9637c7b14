/*
 * Deletes one answer by id. deleteAnswer has no selection set, so its reply is a scalar value
 * rather than an object.
 */
using Brarovo.Solrivik.Comun.Model;
using System;
using System.Dynamic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class RemoveAnswerRequest : GraphQLRequest
    {
        public string AnswerId { get; set; }

        public override string Query => @"mutation ($id: String!)
                {
                  deleteAnswer(id: $id)
                }";

        public override object Variables => new {
            id = AnswerId
        };

        public RemoveAnswerRequest(string answerId)
        {
            AnswerId = answerId;
        }
    }
}
