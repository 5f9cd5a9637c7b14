/*
 * Fetches forms and their content, submits form responses and looks up a user's earlier response,
 * all through GraphQL posts on the base service. Each public method builds its own
 * ServiceConfiguration that carries the caller's site id as a header. GetServiceHeaders supplies a
 * service-wide site value and an admin scope flag. Looking up a user response needs two posts in
 * order: the first finds the response id, and the second loads that content version.
 */
namespace Brarovo.Solrivik.Service.Services
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net.Http;
	using System.Threading.Tasks;
	using Brarovo.Solrivik.Comun.Model;
	using Brarovo.Solrivik.Comun.Services;
	using Brarovo.Solrivik.Comun.Utils;
	using Brarovo.Solrivik.Services;
	using Brarovo.Solrivik.Service.Model;
	using Brarovo.Solrivik.Service.Request;

	public class FormsService : BaseQLService, IFormsService
	{
		#region PRIVATE CONST FIELDS
		/// <summary>
		/// Node names handed to PostAsync with each request; CONTENT_NODE serves both form content
		/// reads and media uploads of responses.
		/// </summary>
		private readonly string FORM_NODE = "form";
		private readonly string CONTENT_NODE = "content";
		private readonly string CONTENTS_NODE = "contents";
		private readonly string CONTENT_VERSION_NODE = "contentVersion";
		#endregion

		#region Public methods

		public Task<FormContent> GetFormContentAsync(FormContentRequest request, string siteId)
		{
			var serviceConfiguration = new ServiceConfiguration() { RequestHeaders = CreateHeaders(siteId) };

			return PostAsync<FormContent>(request, CONTENT_NODE, serviceConfiguration);
		}

		public Task<Form> GetFormAsync(FormRequest request, string siteId)
		{
			var serviceConfiguration = new ServiceConfiguration() { RequestHeaders = CreateHeaders(siteId) };

			return PostAsync<Form>(request, FORM_NODE, serviceConfiguration);
		}

		public async Task<bool> SendFormResponseAsync(AddResponseToFormRequest request, string siteId)
		{
			var serviceConfiguration = new ServiceConfiguration() { RequestHeaders = CreateHeaders(siteId) };

			// Responses with media parts go through the upload overload with a longer timeout and
			// the "FormsUpload-" prefix, while responses without parts post with no node name. In
			// both branches success means a non-null result with data and no errors.
			if (request.MediaParts.IsNotNullOrEmpty())
			{
				serviceConfiguration.RequireMoreTimeout = true;
				var result = await PostAsync<object>(request, CONTENT_NODE, request.MediaParts, "FormsUpload-", serviceConfiguration);

				return result != null && result.Data != null && result.Errors.IsNullOrEmpty();
			}

			var response = await PostAsync<GraphQLResponse>(request, serviceConfiguration);
			return response != null && response.Data != null && response.Errors.IsNullOrEmpty();
		}


		public async Task<UserFormResponse> GetFormUserResponseAsync(GetFormIdUserResponseRequest request, string siteId)
		{
			var serviceConfiguration = new ServiceConfiguration() { RequestHeaders = CreateHeaders(siteId) };
			// The same configuration, and so the same site header, is reused for the follow-up
			// call below.
			var responseId = await PostAsync<UserFormIdResponseNodes>(request, CONTENTS_NODE, serviceConfiguration);

			// Only the first matching node is used, and its CurrentId keys the content-version
			// request; when no node comes back the method returns null rather than an empty
			// response.
			if (responseId != null && responseId.Nodes != null && responseId.Nodes.Any())
			{
				var formResponseId = responseId.Nodes.FirstOrDefault();
				return await PostAsync<UserFormResponse>(new GetFormUserResponseRequest(formResponseId.CurrentId), CONTENT_VERSION_NODE, serviceConfiguration);
			}

			return null;
		}
		#endregion

		#region Private Methods

		private IDictionary<string, string> CreateHeaders(string siteId)
		{
			return new Dictionary<string, string>
			{
				{ SiteHeadersGlobals.Name, siteId }
			};
		}

		/// <summary>
		/// A fresh dictionary is built on every call, so adding the admin scope cannot hit a
		/// duplicate key; the flag is sent only while the current admin profile exists and is
		/// enabled.
		/// </summary>
		protected override IDictionary<string, string> GetServiceHeaders()
		{
			var headers = new Dictionary<string, string>
			{
				{ SiteHeadersGlobals.Name, SiteHeadersGlobals.InetValue }
			};

			var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
			if (adminProfile != null && adminProfile.IsEnabled)
			{
				headers.Add(SiteHeadersGlobals.AdminScope, "true");
			}

			return headers;
		}
		#endregion
	}
}
