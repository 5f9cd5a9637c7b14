/*
 * Observable record of a document's title, file name and URL. Each setter goes through
 * SetProperty, and the constructor assigns all three through those setters rather than the backing
 * fields.
 */
namespace Brarovo.Solrivik.Comun.Model
{
	public class DocumentItem : ObservableObject
	{
		private string title;
		private string fileName;
		private string url;

		public string Title { 
			get 
			{
				return title;
			}
			set
			{
                SetProperty(ref title, value);
			}
		}

		public string FileName { 
			get 
			{
				return fileName;
			}
			set
			{
                SetProperty(ref fileName, value);
			}
		}

		public string Url {
			get 
			{
				return url;
			}
			set
			{
                SetProperty(ref url, value);
			}
		}

    	public DocumentItem(string title, string fileName, string url)
		{
			Title = title;
			FileName = fileName;
			Url = url;
		}
	}
}
