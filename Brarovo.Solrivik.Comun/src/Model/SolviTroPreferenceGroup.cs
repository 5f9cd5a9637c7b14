/*
 * One consent group read from JSON. The text Status is turned into a three-way GroupStatus, and a
 * separate StatusActive flag holds the on/off state. SetInitialStatus seeds that flag from Status,
 * so it must run after Status is set, such as after deserialization.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Model
{
	public class SolviTroPreferenceGroup : ObservableObject
	{
		[JsonProperty("Order")]
		public string Order { get; set; }
		[JsonProperty("GroupName")]
		public string GroupName { get; set; }
		[JsonProperty("Status")]
		public string Status { get; set; }
		[JsonProperty("ShowInPopup")]
		public bool ShowInPopup { get; set; }
		[JsonProperty("Hosts")]
		public List<object> Hosts { get; set; }
		[JsonProperty("GeneralVendorsIds")]
		public List<object> GeneralVendorsIds { get; set; }
		[JsonProperty("ShowSubgroup")]
		public bool ShowSubgroup { get; set; }
		[JsonProperty("Parent")]
		public string Parent { get; set; }
		[JsonProperty("OptanonGroupId")]
		public string OptanonGroupId { get; set; }
		[JsonProperty("CustomGroupId")]
		public string CustomGroupId { get; set; }
		[JsonProperty("GroupId")]
		public string GroupId { get; set; }
		[JsonProperty("GroupDescription")]
		public string GroupDescription { get; set; }
		[JsonProperty("HasLegIntOptOut")]
		public bool HasLegIntOptOut { get; set; }
		[JsonProperty("DescriptionLegal")]
		public string DescriptionLegal { get; set; }
		[JsonProperty("Type")]
		public string Type { get; set; }
		[JsonProperty("ShowSubgroupToggle")]
		public bool ShowSubgroupToggle { get; set; }
		[JsonProperty("ShowSubGroupDescription")]
		public bool ShowSubGroupDescription { get; set; }
		[JsonProperty("IsIabPurpose")]
		public bool IsIabPurpose { get; set; }
		[JsonProperty("HasConsentOptOut")]
		public bool HasConsentOptOut { get; set; }
		[JsonProperty("PurposeId")]
		public string PurposeId { get; set; }
		[JsonProperty("FirstPartyCookies")]
		public List<SolviTroFirstPartyCookie> FirstPartyCookies { get; set; }
		[JsonProperty("IsDntEnabled")]
		public bool IsDntEnabled { get; set; }
		[JsonProperty("isParent")]
		public bool IsParent { get; set; }
		[JsonProperty("sortOrder")]
		public int SortOrder { get; set; }
		/// <summary>
		/// This has no JSON key attribute and is set directly rather than through SetProperty.
		/// </summary>
		public bool StatusActive { get; set; }

		/// <summary>
		/// "always active" and "active" both start as true; every other value starts as false.
		/// </summary>
		public void SetInitialStatus()
		{
			StatusActive = !(StatusState == GroupStatus.Inactive);
		}
		/// <summary>
		/// True only for the exact text "always active".
		/// </summary>
		public bool StatusAllways => StatusState == GroupStatus.AllwaysActive;

		/// <summary>
		/// Recomputed from Status on each read, so Status must not be null because Equals is called
		/// on it. Matching is exact and case-sensitive, so "Active" or "always active " maps to
		/// Inactive.
		/// </summary>
		public GroupStatus StatusState
		{
			get
			{
				if(Status.Equals("always active"))
                {
					return GroupStatus.AllwaysActive;
                }
				else if (Status.Equals("active"))
				{
					return GroupStatus.Active;
                }
                else
                {
					return GroupStatus.Inactive;
                }
			}
        }
    }
}
