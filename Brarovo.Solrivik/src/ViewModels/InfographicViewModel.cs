/*
 * Loads one infographic through the infographic service and wraps it in an item that composes its
 * HTML source. When the view model is built with a tag id, it also fetches grouped data-protection
 * documents, merges them into one list and turns each into a PDF download item. The shared
 * IsRefreshing, ContainsDocuments and IsBusy flags drive the view's state. The refresh command
 * reruns the whole load, and tapping a document opens a modal download page.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
	public class InfographicViewModel : BaseViewModel
	{
		private readonly Service.Model.InfographicFilter infographicFilter;

		/// <summary>
		/// Only the two-argument constructor sets this; InitializeAsync loads documents only when
		/// it is not null.
		/// </summary>
		private readonly Service.Model.DataProtectionDocumentsFilter dataProtectionDocumentsFilter;

		private Brarovo.Solrivik.Model.InfographicItem infographicItem;
		private bool isRefreshing;
		private bool containsDocuments;
		private bool documentsAreExpanded;
		private ObservableCollection<DownloadItem> documents;
		private RangeEnabledObservableCollection<Service.Model.DataProtectionDocument> listDataProtectionDocuments;

		public ICommand RefreshCommand { get; }

		public ICommand DocumentsExpandedCommand { get; }

		public ICommand OnDocumentTappedCommand { get; }

		public Brarovo.Solrivik.Model.InfographicItem InfographicItem { get => infographicItem; set => SetProperty(ref infographicItem, value); }

		public bool IsRefreshing { get => isRefreshing; set => SetProperty(ref isRefreshing, value); }

		public bool ContainsDocuments { get => containsDocuments; set => SetProperty(ref containsDocuments, value); }

		public bool DocumentsAreExpanded { get => documentsAreExpanded; set => SetProperty(ref documentsAreExpanded, value); }

		public ObservableCollection<DownloadItem> Documents { get => documents; set => SetProperty(ref documents, value); }

		public RangeEnabledObservableCollection<Service.Model.DataProtectionDocument> ListDataProtectionDocuments
		{
			get => listDataProtectionDocuments;
			set => SetProperty(ref listDataProtectionDocuments, value);
		}
		/// <summary>
		/// These services are resolved through DependencyService when the instance is created,
		/// before any constructor body runs.
		/// </summary>
		private readonly IInfographicService infographicService = DependencyService.Get<IInfographicService>();
		private readonly IDataProtectionDocumentsService dataProtectionDocumentsService = DependencyService.Get<IDataProtectionDocumentsService>();
		private readonly IDownloadService downloadService = DependencyService.Get<IDownloadService>();

		/// <summary>
		/// The other constructors chain here, so the commands exist however the view model is
		/// built.
		/// </summary>
		public InfographicViewModel() : base(null)
		{
			RefreshCommand = new Command(RefreshCommandHandler);
			DocumentsExpandedCommand = new Command(DocumentsExpandedCommandHandler);
			OnDocumentTappedCommand = new Command<DownloadItem>(OnDocumentTappedCommandHandler);
		}

		/// <summary>
		/// Without a tag id no document filter exists, so InitializeAsync sets ContainsDocuments to
		/// false.
		/// </summary>
		public InfographicViewModel(string articleId) : this()
		{
			infographicFilter = Service.Model.InfographicFilter.CreateDefaultInfographicFilter(articleId);
		}

		public InfographicViewModel(string articleId, long tagId) : this()
		{
			infographicFilter = Service.Model.InfographicFilter.CreateDefaultInfographicFilter(articleId);
			dataProtectionDocumentsFilter = Service.Model.DataProtectionDocumentsFilter.CreateDefaultDataProtectionDocumentsFilter(tagId);
		}

		/// <summary>
		/// Exceptions are logged, not rethrown; the finally still waits 200 ms and then clears
		/// IsRefreshing, even when the fetch fails.
		/// </summary>
		public async Task InitializeAsync()
		{
			try
			{
				IsRefreshing = true;
				Service.Model.Infographic infographic = await infographicService.GetInfographicAsync(infographicFilter, true);
				InfographicItem = new Brarovo.Solrivik.Model.InfographicItem(infographic);
				InfographicItem?.ComposeHtmlSource();
				if (dataProtectionDocumentsFilter != null)
				{
					// The returned task is not awaited, so this method reaches its finally while
					// the document request may still be running.
					LoadDocuments();
				}
				else
				{
					ContainsDocuments = false;
				}
			}
			catch (Exception e)
			{
				log.WriteLine(e);
			}
			finally
			{
				await Task.Delay(200);
				IsRefreshing = false;
			}
		}

		/// <summary>
		/// Both collections are replaced before the request, so a refresh starts from empty lists.
		/// For example, two groups holding 2 and 3 documents give 5 entries, each mapped to a
		/// download item that uses its title twice and the PDF MIME type.
		/// </summary>
		private async Task LoadDocuments()
		{
			Documents = new ObservableCollection<DownloadItem>();
			ListDataProtectionDocuments = new RangeEnabledObservableCollection<Service.Model.DataProtectionDocument>();
			try
			{
				IList<Service.Model.DataProtectionDocuments> dataProtectionDocuments = await dataProtectionDocumentsService.GetDocumentsAsync(dataProtectionDocumentsFilter, true);
				// A null or empty result leaves Documents empty.
				if (dataProtectionDocuments != null && dataProtectionDocuments.Count > 0)
				{
					foreach (Service.Model.DataProtectionDocuments documentsGroup in dataProtectionDocuments)
					{
						ListDataProtectionDocuments.AddRange(documentsGroup.Documents);
					}
					foreach (Service.Model.DataProtectionDocument dataProtectionDocument in ListDataProtectionDocuments)
					{
						string uri = RouterUtils.GetUriFromPath(dataProtectionDocument.Url);
						Documents.Add(new DownloadItem(dataProtectionDocument.Title, dataProtectionDocument.Title, uri, "application/pdf"));
					}
				}
			}
			catch (Exception e)
			{
				log.WriteLine(e);
			}
			finally
			{
				// This sits in finally, so a failed request still leaves a count of 0 and sets
				// ContainsDocuments to false.
				ContainsDocuments = Documents.Count > 0;
			}
		}

		private void DownloadDocument(DownloadItem document)
		{
			// The IsBusy check skips the tap while another busy operation is marked as running.
			if (!IsBusy)
			{
				IsBusy = true;
				DownloadPage downloadPage = new()
				{
					BindingContext = new DownloadViewModel(document)
				};
				// The modal is shown without awaiting, so IsBusy is cleared as soon as the call
				// returns, not when the page closes.
				RootPage.Instance().ShowModalAsync(downloadPage).ConfigureAwait(false);
				IsBusy = false;
			}
		}

		#region Event handlers

		private void RefreshCommandHandler()
		{
			// The task is started without awaiting; InitializeAsync catches and logs its own
			// exceptions.
			InitializeAsync().ConfigureAwait(false);
		}

		private void DocumentsExpandedCommandHandler(object parameter)
		{
			// Each invocation flips the flag; the command parameter is ignored.
			DocumentsAreExpanded = !DocumentsAreExpanded;
		}

		private void OnDocumentTappedCommandHandler(DownloadItem document)
		{
			DownloadDocument(document);
		}

		#endregion
	}
}
