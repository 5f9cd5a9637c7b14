// Stand-in for the app's back-ends: the forms of the content GraphQL back-end (006 FormViewModel through 012
// FormsService). form(id) answers the form of that structure id from forms-forms
//   {id, name, oneAnswerPerUser, literalButton, confirmation, structureFields[{__typename: StructureField |
//    StructureFieldSelector | StructureFieldGroup, name, path, type, repeatable, required, ...}]}
// with iCanAnswer computed for the caller (false once answered when oneAnswerPerUser). The mutation
// content(content: ContentInput) with the structureId of a form stores the answer in forms-responses
// {id, structureId, username, date, fields[{path, value[] | selectedOptions[[...]]}]}; a required field left
// empty or a second answer of a one-answer form is a GraphQL error. Other contents go on to the areas before.

using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class FormsArea : IArea
    {
        public const string FormsName = "forms-forms";
        public const string ResponsesName = "forms-responses";

        public void Resolvers(Schema schema)
        {
            schema.Queries.TryGetValue("form", out var nextForm);
            schema.Query("form", call =>
            {
                var form = call.Store.Find(FormsName, call.Required("id"));
                if (form == null)
                {
                    return nextForm != null ? nextForm(call) : call.Default();
                }
                var answer = (JObject)form.DeepClone();
                answer["iCanAnswer"] = !(Json.Bool(form["oneAnswerPerUser"]) == true && Answered(call.Store, form, call.User));
                return answer;
            });

            schema.Mutations.TryGetValue("content", out var nextContent);
            schema.Mutation("content", call =>
            {
                var input = call.Arg("content") as JObject;
                var form = input == null ? null : call.Store.Find(FormsName, Json.Str(input["structureId"]));
                if (form == null)
                {
                    return nextContent != null ? nextContent(call) : call.Default();
                }
                return Answer(call, form, input);
            });
        }

        static bool Answered(Store store, JObject form, JObject user) =>
            store.Collection(ResponsesName).OfType<JObject>().Any(r => Json.Str(r["structureId"]) == Json.Str(form["id"]) && Json.Str(r["username"]) == Json.Str(user["username"]));

        static JToken Answer(Call call, JObject form, JObject input)
        {
            var user = call.User;
            var store = call.Store;
            if (Json.Bool(form["oneAnswerPerUser"]) == true && Answered(store, form, user))
            {
                throw new GraphQLFault(409, "The form has already been answered");
            }
            var fields = ((input["version"] as JObject)?["contentFields"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            foreach (var structure in (form["structureFields"] as JArray ?? new JArray()).OfType<JObject>().Where(s => Json.Bool(s["required"]) == true))
            {
                var field = fields.FirstOrDefault(f => Json.Str(f["path"]) == Json.Str(structure["path"]));
                var values = (field?["value"] as JArray ?? new JArray()).Concat((field?["selectedOptions"] as JArray ?? new JArray()).SelectMany(o => o as JArray ?? new JArray()));
                if (!values.Any(v => !string.IsNullOrEmpty(Json.Str(v))))
                {
                    throw new GraphQLFault(400, $"The field \"{Json.Str(structure["name"])}\" is required");
                }
            }
            var response = store.Add(ResponsesName, new JObject
            {
                ["id"] = store.NextId(ResponsesName),
                ["structureId"] = form["id"],
                ["username"] = user["username"],
                ["date"] = DateTime.UtcNow.ToString("s") + "Z",
                ["fields"] = new JArray(fields.Select(f => new JObject(f.Properties().Where(p => p.Name == "path" || p.Name == "value" || p.Name == "selectedOptions").Select(p => new JProperty(p)))))
            });
            return new JObject { ["id"] = response["id"] };
        }
    }
}
