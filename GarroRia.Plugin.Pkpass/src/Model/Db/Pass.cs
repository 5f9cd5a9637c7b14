/*
 * SQLite table row for a stored pass, with change notifications from BaseModel on the header
 * fields. Images are not stored in the row: GetPath builds file paths on demand from the
 * ExistImage bit mask and the Folder and Resolution columns. Locales are kept as one pipe-joined
 * column, and the parsed PassBook is attached at run time but is never persisted.
 */
using GarroRia.Plugin.Pkpass.Model;
using SQLite;
using System.Collections.Generic;
using System.Linq;

namespace GarroRia.Plugin.Pkpass.Model.Db
{
	[Table("Pass")]
	public class Pass : BaseModel
	{
		[PrimaryKey, AutoIncrement, Column("PassId")]
		public int PassId { get; set; }

		[Column("SerialNumber")]
		public string SerialNumber { get; set; }

		[Column("Folder")]
		public string Folder { get; set; }

		[Column("Title")]
		public string Title { get; set; }

		[Column("Tag")]
		public string Tag { get; set; }

		[Column("PassTypeId")]
		public int PassTypeId { get; set; }

		[Column("PassStatusId")]
		public int PassStatusId { get; set; }

		[Column("HeaderLabel")]
		public string HeaderLabel
		{
			get { return headerLabel; }
			set
			{
				// Notification is raised only when the value actually differs, so assigning the
				// same text again stays silent.
				if (headerLabel != value)
				{
					headerLabel = value;
					RaisePropertyChanged(nameof(HeaderLabel));
				}
			}
		}
		string headerLabel { get; set; }

		[Column("HeaderValue")]
		public string HeaderValue
		{
			get { return headerValue; }
			set
			{
				if (headerValue != value)
				{
					headerValue = value;
					RaisePropertyChanged(nameof(HeaderValue));
				}
			}
		}
		string headerValue;

		[Column("Resolution")]
		public string Resolution { get; set; }

		[Column("ExistImage")]
		public int ExistImage { get; set; }

		[Column("HeaderAlignId")]
		public int HeaderAlignId { get; set; }

		[Column("ForegroundColor")]
		public string ForegroundColor { get; set; }
		[Column("Background")]
		public string Background { get; set; }
		[Column("LabelColor")]
		public string LabelColor { get; set; }
		/// <summary>
		/// The first stored locale, or null when none are stored.
		/// </summary>
		[Ignore]
		public string CurrentLocale => Locales.FirstOrDefault();

		[Ignore]
		public List<string> Locales
		{
			get
			{
				// Empty segments are dropped, so "en||fr" yields [en, fr].
				string[] v = LocalesString.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
				return v.ToList();
			}
			set
			{
				// Joins the list with '|', so [en, fr] becomes "en|fr", and an empty list stores
				// an empty string.
				LocalesString = value.Count > 0 ? value.Aggregate((c, i) => c + "|" + i) : string.Empty;
			}
		}

		[Column("LocalesString")]
		public string LocalesString { get; set; }

		[Ignore]
		public PassBook PassBook { get; set; }

		[Ignore]
		public bool IsExpired
		{
			get
			{
				// A pass with no parsed PassBook or no expiration date counts as not expired;
				// otherwise the date is compared with the current UTC time.
				if (PassBook != null)
					if (PassBook.ExpirationDate.HasValue)
						return PassBook.ExpirationDate.Value < System.DateTime.UtcNow;
				return false;
			}
		}

		/// <summary>
		/// Each image property returns a path only when its flag is set in ExistImage, and null
		/// otherwise.
		/// </summary>
		[Ignore]
		public string Logo => GetPath(GarroRia.Plugin.Pkpass.Model.Db.ExistImage.Logo, "logo{0}.png");

		[Ignore]
		public string Icon => GetPath(GarroRia.Plugin.Pkpass.Model.Db.ExistImage.Icon, "icon{0}.png");

		[Ignore]
		public string BackgroundImage => GetPath(GarroRia.Plugin.Pkpass.Model.Db.ExistImage.Background, "background{0}.png");

		[Ignore]
		public string BackgroundImageHeader => GetPath(GarroRia.Plugin.Pkpass.Model.Db.ExistImage.Header, "background{0}.pngh.png");

		[Ignore]
		public string ThumbnailImage => GetPath(GarroRia.Plugin.Pkpass.Model.Db.ExistImage.Thumbnail, "thumbnail{0}.png");

		[Ignore]
		public string StripImage => GetPath(GarroRia.Plugin.Pkpass.Model.Db.ExistImage.Strip, "strip{0}.png");

		string GetPath(ExistImage type, string format)
		{
			// The int column is cast back to the flag enum to test the bit, so a stored 3 has Logo
			// and Icon but not Strip.
			if (!((ExistImage)ExistImage).HasFlag(type))
				return null;
			return System.IO.Path.Combine(Folder, string.Format(format, Resolution));
		}
	}
}
