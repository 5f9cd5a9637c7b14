/*
 * Untyped GraphQL response with data and errors, plus methods reading the data, or a named field,
 * as a type.
 */
using System;

namespace Brarovo.Solrivik.Comun.Model
{
    public interface IGraphQLResponse
    {
        object Data { get; set; }

        GraphQLError[] Errors { get; set; }

        T GetDataField<T>();

        T GetDataFieldAs<T>(string fieldName);
    }
}
