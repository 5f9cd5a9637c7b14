/*
 * Uploads a profile photo: UpdateUserPhoto attaches the image bytes as one media part, posts the
 * request to the updateUserPhoto node and hands back only the response data. Headers come from the
 * GetServiceHeaders override, which reads the Impersonate property, so set that property before
 * uploading if impersonation is needed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service
{
	/// <summary>
	/// Uploads a profile photo, always as a JPEG, with an optional impersonation header.
	/// </summary>
	public class UserPhotoService : BaseQLService, IUserPhotoService
	{
		private readonly string UPDATE_USER_PHOTO_NODE = "updateUserPhoto";
		private readonly string NAME_VAR_MEDIAPART = "variables.photoMedia.id";
		private readonly string NAME_PUBLISH = "UserPhotoUpload-";
		public string SiteId { get; set; }
		public string Impersonate { get; set; }

		public async Task<UpdateUserPhoto> UpdateUserPhoto(UserPhotoRequest request, byte[] imageAsBytes, ServiceConfiguration serviceConfiguration)
		{
			// The media type is fixed here and the caller's bytes are never inspected.
			string mediaTypeHeaderValue = MimeType.GetMimeTypeJpg();
			IList<MediaPart> mediaParts = new List<MediaPart>();
			// For example, a Unix timestamp of 1700000000 gives "userPhoto_1700000000" followed by
			// the extension mapped from the JPEG type.
			string mediaFileName = "userPhoto_" + GenericUtils.GetTimestampUnix() + MimeType.GetExtensionByMimeType(mediaTypeHeaderValue);
			// The file is bound to the single variable photoMedia.id.
			mediaParts.Add(new MediaPart(NAME_VAR_MEDIAPART, mediaFileName, imageAsBytes, mediaTypeHeaderValue));
			// Only the Data part of the response is returned.
			return (await PostAsync<UpdateUserPhoto>(request, UPDATE_USER_PHOTO_NODE, mediaParts, NAME_PUBLISH, serviceConfiguration)).Data;
		}

		protected override IDictionary<string, string> GetServiceHeaders()
		{
			var headers = new Dictionary<string, string>() { { SiteHeadersGlobals.Name, SiteHeadersGlobals.InetValue } };

			// A null or empty Impersonate sends only the site header.
			if (!string.IsNullOrEmpty(Impersonate))
				headers.Add("X-Impersonation-Id", Impersonate);
			return headers;
		}
	}
}
