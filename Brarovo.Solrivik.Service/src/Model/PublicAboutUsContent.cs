/*
 * Describes a public about-us page as a tree read from JSON. The root holds sections, and each
 * section has text, title, image, subtitle and a detail object under the content key. The detail
 * carries statistics strings, an opinion, a video, links, a quote and subsections, and
 * PublicOpinion and the subsections reuse PublicLink and PublicVideo. Every background flag is
 * non-nullable, so a missing key reads as false.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	public class PublicAboutUsContent
	{
		[JsonProperty("sections")]
		public IList<PublicAboutUsSection> Sections { get; set; }
	}

	/// <summary>
	/// Filled from the opinion key of PublicAboutUsSectionDetail.
	/// </summary>
	public class PublicOpinion
	{
		[JsonProperty("image")]
		public string Image { get; set; }

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("link")]
		public PublicLink Link { get; set; }

		[JsonProperty("hasClearBackground")]
		public bool HasClearBackground { get; set; }

	}

	public class PublicAboutUsSection
	{
		[JsonProperty("sectionText")]
		public string SectionText { get; set; }

		[JsonProperty("sectionTitle")]
		public string SectionTitle { get; set; }

		[JsonProperty("sectionImage")]
		public string SectionImage { get; set; }

		[JsonProperty("sectionSubtitle")]
		public string SectionSubtitle { get; set; }

		/// <summary>
		/// The JSON key is content, while the property is named SectionDetail.
		/// </summary>
		[JsonProperty("content")]
		public PublicAboutUsSectionDetail SectionDetail { get; set; }
	}

	public class PublicAboutUsSectionDetail
	{
		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("titleImage")]
		public string TitleImage { get; set; }

		[JsonProperty("hasClearBackground")]
		public bool HasClearBackground { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("subtitle")]
		public string Subtitle { get; set; }

		/// <summary>
		/// Plain strings, so any formatting of the figures comes from the payload itself.
		/// </summary>
		[JsonProperty("statistics")]
		public IList<string> Statistics { get; set; }

		[JsonProperty("opinion")]
		public PublicOpinion Opinion { get; set; }

		[JsonProperty("video")]
		public PublicVideo Video { get; set; }

		[JsonProperty("link")]
		public PublicLink Link { get; set; }

		[JsonProperty("quote")]
		public string Quote { get; set; }

		[JsonProperty("subsectionsTitle")]
		public string SubsectionsTitle { get; set; }

		[JsonProperty("subsections")]
		public IList<PublicAboutUsSubsection> Subsections { get; set; }

		[JsonProperty("footerText")]
		public string FooterText { get; set; }

		[JsonProperty("footerLink")]
		public PublicLink FooterLink { get; set; }

	}

	public class PublicAboutUsSubsection
	{
		[JsonProperty("image")]
		public string Image { get; set; }

		[JsonProperty("hasClearBackground")]
		public bool HasClearBackground { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("job")]
		public string Job { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		/// <summary>
		/// The moreInfo key is bound to a PublicVideo, so the payload under moreInfo has to match
		/// the shape of PublicVideo.
		/// </summary>
		[JsonProperty("moreInfo")]
		public PublicVideo Video { get; set; }

	}
}
