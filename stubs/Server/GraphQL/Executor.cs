// Stand-in for the app's back-ends: the GraphQL engine. Parses the query with GraphQL-Parser,
// puts in the variables (coerced to their declared scalar types: "20" for an Int is 20), runs
// the chosen operation's fields through the registered resolvers or the defaults, and projects
// each selection set from the resolved JSON (only the selected fields, aliases, fragments,
// @skip/@include, nested objects and lists).
//
// Defaults when no resolver is registered:
//   top-level  a store collection of the field's name -> the list (filtered, sorted, paged: Lists);
//              a store document of that name -> the document;
//              countFoo(...) -> how many items of the collection foo(s) match the arguments;
//              foo(args) with a collection foos/fooes/fooies -> the first item matching the
//              arguments (id, or fooId meaning id); else "Cannot query field".
//   below      the stored value of the field; a stored list with arguments or a page selection
//              (nodes/pageInfo) goes through Lists too.
// Fragments on a type match an object when its "__typename" is that type or one declared with
// Schema.Implements; an object without "__typename" matches every fragment.

using System.Globalization;
using GraphQLParser;
using GraphQLParser.AST;
using GraphQLParser.Exceptions;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    /// <summary>
    /// Each request gets a fresh Executor, so the collected fragments, coerced variables, root type
    /// name and error list are per-request state. Run parses the source, picks one operation,
    /// coerces its variables and then walks the selections: SelectObject gathers fields by response
    /// key through Collect and calls a resolver or a default for each, and Complete recurses into
    /// lists and objects. A field that throws gets null and an error entry with its path, and the
    /// other fields still run. RequestError and UnauthorizedException stop the whole walk; the
    /// public Run turns a RequestError into a response with only errors.
    /// </summary>
    public sealed class Executor
    {
        /// <summary>An error that makes the whole request fail (no data).</summary>
        private sealed class RequestError : Exception
        {
            public readonly ASTNode Node;

            public RequestError(string message, ASTNode node = null) : base(message)
            {
                Node = node;
            }
        }

        private readonly string source;
        private readonly JArray errors = new JArray();
        private Dictionary<string, GraphQLFragmentDefinition> fragments;
        private JObject variables = new JObject();
        private string rootType;

        public Store Store { get; }
        public Caller Caller { get; }
        public Schema Schema { get; }

        private Executor(Schema schema, Store store, Caller caller, string source)
        {
            Schema = schema;
            Store = store;
            Caller = caller;
            this.source = source;
        }

        /// <summary>
        /// Runs one GraphQL request and gives the response object {data, errors}. The caller holds
        /// the store's Gate. UnauthorizedException passes through (the endpoint answers 401).
        /// </summary>
        public static JObject Run(Schema schema, Store store, Caller caller, string query, string operationName, JToken variables)
        {
            var executor = new Executor(schema, store, caller, query ?? "");
            try
            {
                return executor.Run(operationName, variables);
            }
            catch (RequestError e)
            {
                executor.AddError(e.Message, e.Node, null);
                return new JObject { ["errors"] = executor.errors };
            }
        }

        private JObject Run(string operationName, JToken variableValues)
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                throw new RequestError("Must provide query string.");
            }
            GraphQLDocument document;
            try
            {
                document = Parser.Parse(source, new ParserOptions { Ignore = IgnoreOptions.Comments });
            }
            catch (GraphQLParserException e)
            {
                errors.Add(new JObject
                {
                    ["message"] = $"Syntax Error: {e.Description}",
                    ["locations"] = new JArray(new JObject { ["line"] = e.Location.Line, ["column"] = e.Location.Column })
                });
                return new JObject { ["errors"] = errors };
            }

            fragments = new Dictionary<string, GraphQLFragmentDefinition>(StringComparer.Ordinal);
            foreach (var fragment in document.Definitions.OfType<GraphQLFragmentDefinition>())
            {
                fragments[fragment.FragmentName.Name.StringValue] = fragment;
            }
            var operations = document.Definitions.OfType<GraphQLOperationDefinition>().ToList();
            GraphQLOperationDefinition operation;
            if (!string.IsNullOrEmpty(operationName))
            {
                operation = operations.FirstOrDefault(o => o.Name?.StringValue == operationName)
                    ?? throw new RequestError($"Unknown operation named \"{operationName}\".");
            }
            else if (operations.Count == 1)
            {
                operation = operations[0];
            }
            else
            {
                throw new RequestError(operations.Count == 0 ? "No operation in the document." : "Must provide operation name if query contains multiple operations.");
            }

            if (variableValues is JValue { Type: JTokenType.String } text)
            {
                variableValues = string.IsNullOrWhiteSpace((string)text) ? null : Json.Parse((string)text);
            }
            CoerceVariables(operation, variableValues as JObject ?? new JObject());

            Dictionary<string, Resolver> roots;
            switch (operation.Operation)
            {
                case OperationType.Query:
                    rootType = "Query";
                    roots = Schema.Queries;
                    break;
                case OperationType.Mutation:
                    rootType = "Mutation";
                    roots = Schema.Mutations;
                    break;
                default:
                    throw new RequestError("Subscriptions are not supported.", operation);
            }

            var data = SelectObject(null, new List<GraphQLSelectionSet> { operation.SelectionSet }, rootType, new JArray(), roots);
            var response = new JObject { ["data"] = data };
            if (errors.Count > 0)
            {
                response["errors"] = errors;
            }
            return response;
        }

        // ---- variables ----

        private void CoerceVariables(GraphQLOperationDefinition operation, JObject given)
        {
            if (operation.Variables == null)
            {
                return;
            }
            foreach (var definition in operation.Variables.Items)
            {
                var name = definition.Variable.Name.StringValue;
                if (given.TryGetValue(name, out var value))
                {
                    variables[name] = Coerce(value, definition.Type, name);
                }
                else if (definition.DefaultValue != null)
                {
                    variables[name] = Value(definition.DefaultValue);
                }
                else if (definition.Type is GraphQLNonNullType)
                {
                    throw new RequestError($"Variable \"${name}\" of required type \"{TypeText(definition.Type)}\" was not provided.", definition);
                }
            }
        }

        private static JToken Coerce(JToken value, GraphQLType type, string name)
        {
            if (type is GraphQLNonNullType nonNull)
            {
                if (Json.IsNull(value))
                {
                    throw new RequestError($"Variable \"${name}\" of non-null type \"{TypeText(type)}\" must not be null.");
                }
                return Coerce(value, nonNull.Type, name);
            }
            if (Json.IsNull(value))
            {
                return JValue.CreateNull();
            }
            if (type is GraphQLListType list)
            {
                return value is JArray array
                    ? new JArray(array.Select(v => Coerce(v, list.Type, name)))
                    : new JArray(Coerce(value, list.Type, name));
            }
            var typeName = ((GraphQLNamedType)type).Name.StringValue;
            if (value is JContainer)
            {
                return value;
            }
            JToken coerced = typeName switch
            {
                "Int" or "Long" => Json.Long(value) is long n ? new JValue(n) : null,
                "Float" => Json.Double(value) is double d ? new JValue(d) : null,
                "Boolean" => Json.Bool(value) is bool b ? new JValue(b) : null,
                "String" or "ID" => new JValue(Json.Str(value)),
                _ => value
            };
            return coerced ?? throw new RequestError($"Variable \"${name}\" got invalid value {value.ToString(Newtonsoft.Json.Formatting.None)}; {typeName} cannot represent it.");
        }

        private static string TypeText(GraphQLType type) => type switch
        {
            GraphQLNonNullType n => TypeText(n.Type) + "!",
            GraphQLListType l => "[" + TypeText(l.Type) + "]",
            GraphQLNamedType t => t.Name.StringValue,
            _ => "?"
        };

        // ---- values and arguments ----

        private JToken Value(GraphQLValue value)
        {
            switch (value)
            {
                case null:
                case GraphQLNullValue:
                    return JValue.CreateNull();
                case GraphQLVariable variable:
                    return variables[variable.Name.StringValue]?.DeepClone() ?? JValue.CreateNull();
                case GraphQLIntValue i:
                    var digits = i.Value.ToString();
                    return long.TryParse(digits, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n)
                        ? new JValue(n)
                        : new JValue(double.Parse(digits, CultureInfo.InvariantCulture));
                case GraphQLFloatValue f:
                    return new JValue(double.Parse(f.Value.ToString(), CultureInfo.InvariantCulture));
                case GraphQLStringValue s:
                    return new JValue(s.Value.ToString());
                case GraphQLBooleanValue b:
                    return new JValue(b.BoolValue);
                case GraphQLEnumValue e:
                    return new JValue(e.Name.StringValue);
                case GraphQLListValue list:
                    return new JArray((list.Values ?? new List<GraphQLValue>()).Select(Value));
                case GraphQLObjectValue obj:
                    var result = new JObject();
                    foreach (var field in obj.Fields ?? new List<GraphQLObjectField>())
                    {
                        result[field.Name.StringValue] = Value(field.Value);
                    }
                    return result;
                default:
                    throw new GraphQLFault($"Unsupported value {value.Kind}.");
            }
        }

        private JObject Arguments(GraphQLField field)
        {
            var args = new JObject();
            if (field.Arguments != null)
            {
                foreach (var argument in field.Arguments.Items)
                {
                    args[argument.Name.StringValue] = Value(argument.Value);
                }
            }
            return args;
        }

        private bool Skipped(GraphQLDirectives directives)
        {
            if (directives == null)
            {
                return false;
            }
            foreach (var directive in directives.Items)
            {
                var name = directive.Name.StringValue;
                if (name != "skip" && name != "include")
                {
                    continue;
                }
                var condition = directive.Arguments?.Items.FirstOrDefault(a => a.Name.StringValue == "if");
                var value = condition == null ? null : Json.Bool(Value(condition.Value));
                if ((name == "skip" && value == true) || (name == "include" && value == false))
                {
                    return true;
                }
            }
            return false;
        }

        // ---- selection sets ----

        /// <summary>The fields of the selection sets by response key (alias or name), fragments spread.</summary>
        private OrderedDictionary<string, List<GraphQLField>> Collect(IEnumerable<GraphQLSelectionSet> sets, string typeName)
        {
            var fields = new OrderedDictionary<string, List<GraphQLField>>(StringComparer.Ordinal);
            var visited = new HashSet<string>(StringComparer.Ordinal);
            foreach (var set in sets)
            {
                Collect(set, typeName, fields, visited);
            }
            return fields;
        }

        private void Collect(GraphQLSelectionSet set, string typeName, OrderedDictionary<string, List<GraphQLField>> fields, HashSet<string> visited)
        {
            foreach (var selection in set.Selections)
            {
                switch (selection)
                {
                    case GraphQLField field:
                        if (!Skipped(field.Directives))
                        {
                            var key = field.Alias?.Name.StringValue ?? field.Name.StringValue;
                            if (!fields.TryGetValue(key, out var list))
                            {
                                fields[key] = list = new List<GraphQLField>();
                            }
                            list.Add(field);
                        }
                        break;
                    case GraphQLFragmentSpread spread:
                        var name = spread.FragmentName.Name.StringValue;
                        if (Skipped(spread.Directives) || !visited.Add(name))
                        {
                            break;
                        }
                        if (!fragments.TryGetValue(name, out var fragment))
                        {
                            throw new RequestError($"Unknown fragment \"{name}\".", spread);
                        }
                        if (Schema.TypeMatches(fragment.TypeCondition.Type.Name.StringValue, typeName))
                        {
                            Collect(fragment.SelectionSet, typeName, fields, visited);
                        }
                        break;
                    case GraphQLInlineFragment inline:
                        if (!Skipped(inline.Directives) && Schema.TypeMatches(inline.TypeCondition?.Type.Name.StringValue, typeName))
                        {
                            Collect(inline.SelectionSet, typeName, fields, visited);
                        }
                        break;
                }
            }
        }

        private JObject SelectObject(JToken parent, List<GraphQLSelectionSet> sets, string typeName, JArray path, Dictionary<string, Resolver> resolvers)
        {
            var result = new JObject();
            foreach (var (key, fields) in Collect(sets, typeName))
            {
                var field = fields[0];
                var name = field.Name.StringValue;
                var fieldPath = new JArray(path.Concat(new[] { new JValue(key) }));
                if (name == "__typename")
                {
                    result[key] = parent == null ? new JValue(rootType) : parent["__typename"]?.DeepClone() ?? JValue.CreateNull();
                    continue;
                }
                try
                {
                    var subSets = fields.Where(f => f.SelectionSet != null).Select(f => f.SelectionSet).ToList();
                    var selected = Collect(subSets, null).Values.Select(list => list[0].Name.StringValue).ToHashSet(StringComparer.Ordinal);
                    Func<Call, JToken> fallback = parent == null ? RootDefault : NestedDefault;
                    var call = new Call(this, name, field.Alias?.Name.StringValue, Arguments(field), parent, selected, fallback);
                    var value = resolvers.TryGetValue(name, out var resolver) ? resolver(call) : fallback(call);
                    result[key] = Complete(value, subSets, fieldPath);
                }
                catch (Exception e) when (e is GraphQLFault || !(e is UnauthorizedException || e is RequestError))
                {
                    result[key] = JValue.CreateNull();
                    AddError(e.Message, field, fieldPath);
                }
            }
            return result;
        }

        private JToken Complete(JToken value, List<GraphQLSelectionSet> sets, JArray path)
        {
            if (Json.IsNull(value))
            {
                return JValue.CreateNull();
            }
            if (sets.Count == 0)
            {
                return value.DeepClone();
            }
            switch (value)
            {
                case JArray array:
                    return new JArray(array.Select((item, i) => Complete(item, sets, new JArray(path.Concat(new[] { new JValue(i) })))));
                case JObject obj:
                    return SelectObject(obj, sets, Json.Str(obj["__typename"]), path, Schema.Fields);
                default:
                    return value.DeepClone();
            }
        }

        // ---- defaults ----

        private JToken RootDefault(Call call)
        {
            var name = call.Name;
            if (rootType == "Query")
            {
                if (Store.HasCollection(name))
                {
                    return call.List(Store.Collection(name));
                }
                var document = Store.Document(name);
                if (document != null)
                {
                    return document;
                }
                if (name.Length > 5 && name.StartsWith("count", StringComparison.Ordinal) && char.IsUpper(name[5]))
                {
                    var counted = CollectionFor(char.ToLowerInvariant(name[5]) + name.Substring(6));
                    if (counted != null)
                    {
                        return Lists.Query(Store.Collection(counted), call.Args, call).Total;
                    }
                }
                var collection = CollectionFor(name);
                if (collection != null && call.Args.Count > 0)
                {
                    var args = (JObject)call.Args.DeepClone();
                    if (args.Property(name + "Id") is JProperty ownId && !args.ContainsKey("id"))
                    {
                        ownId.Remove();
                        args["id"] = ownId.Value;
                    }
                    return Lists.Query(Store.Collection(collection), args, call).Items.FirstOrDefault();
                }
            }
            throw new GraphQLFault($"Cannot query field \"{name}\" on type \"{rootType}\".");
        }

        private static JToken NestedDefault(Call call)
        {
            var value = (call.Parent as JObject)?[call.Name];
            if (value is JArray array && (call.Args.Count > 0 || call.Selects("nodes") || call.Selects("pageInfo")))
            {
                return call.List(array);
            }
            return value;
        }

        /// <summary>The collection holding items of that singular name: foo -> foos, fooes, fooies (y), or foo itself.</summary>
        private string CollectionFor(string name)
        {
            return new[] { name }.Concat(Lists.Plurals(name)).FirstOrDefault(Store.HasCollection);
        }

        // ---- errors ----

        private void AddError(string message, ASTNode node, JArray path)
        {
            var error = new JObject { ["message"] = message };
            var start = node?.Location.Start ?? -1;
            if (start >= 0 && start <= source.Length && node.Location.End > 0)
            {
                int line = 1, column = 1;
                for (var i = 0; i < start; i++)
                {
                    if (source[i] == '\n')
                    {
                        line++;
                        column = 1;
                    }
                    else
                    {
                        column++;
                    }
                }
                error["locations"] = new JArray(new JObject { ["line"] = line, ["column"] = column });
            }
            if (path != null)
            {
                error["path"] = path;
            }
            errors.Add(error);
        }
    }
}
