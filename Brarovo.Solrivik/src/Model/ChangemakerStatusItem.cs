using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// One challenge of the challenges list: its name (the key of the user's form status), title,
    /// state, route and image. Available and Completed are set by the home from the user's forms.
    /// </summary>
    public class ChangemakerStatusItem : ObservableObject
    {
        private const string NAME_PATH = "name";
        private const string TITLE_PATH = "title";
        private const string STATUS_PATH = "status";
        private const string ROUTE_PATH = "route";
        private const string IMAGE_PATH = "image";

        private bool available;
        private bool completed;

        public string Name { get; }
        public string Title { get; }
        public ChallengeStatus Status { get; }
        public string Route { get; }
        public string ImageUrl { get; }

        public bool Available { get => available; set => SetProperty(ref available, value); }
        public bool Completed { get => completed; set => SetProperty(ref completed, value); }

        /// <summary>
        /// An unknown or missing status reads as closed.
        /// </summary>
        public ChangemakerStatusItem(IEnumerable<ContentField> fields)
        {
            Name = GetValue(fields, NAME_PATH);
            Title = GetValue(fields, TITLE_PATH);
            Route = GetValue(fields, ROUTE_PATH);
            ImageUrl = RouterUtils.GetGraphQLUrlImage(fields?.FirstOrDefault(f => f?.Path == IMAGE_PATH)?.Media?.FirstOrDefault()?.Url);
            Status = Enum.TryParse(GetValue(fields, STATUS_PATH), true, out ChallengeStatus status) ? status : ChallengeStatus.closed;
        }

        private static string GetValue(IEnumerable<ContentField> fields, string path)
        {
            var field = fields?.FirstOrDefault(f => f?.Path == path);
            return field?.Value?.FirstOrDefault() ?? field?.SelectedOptions?.FirstOrDefault()?.FirstOrDefault();
        }
    }
}
