/*
 * Handles user events on the observation detail page. The join button pushes either the upload
 * page or the join page, depending on fromCreateObservation. The size-change handlers measure
 * wrapped text with textMeter, which places the arrow icon and truncates the official response at
 * five lines with see-more controls. Three tap handlers switch a title, description or response
 * between original and translated text, each guarded by its own busy flag that drops taps until
 * 500 ms after the request ends. Any exception while fetching leaves the text unchanged.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ScrollView = Xamarin.Forms.ScrollView;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCObservationDetailPage : BCObservationDetailPageXaml
	{
        /// <summary>
        /// Both branches pass MainObservation to the next view model when it is set, and fall back
        /// to ObservationSummary otherwise.
        /// </summary>
        private async void JoinButtonClicked(object sender, EventArgs e)
		{
			if (fromCreateObservation)
			{
				// Stays null when there is no refresh action, so the subprocess is registered
				// without a back command.
				Command backCommand = null;
                if (refreshParentAction != null)
                {
					backCommand = new Command(refreshParentAction);
				}
				BCRootPage.RootPageInstance.RegisterSubprocessFirstPage(backCommand, true);
                if (BindingContext.MainObservation != null)
                {
					await Navigation.PushAsync(new BCJoinObservationUploadingPage
					{
						BindingContext = new BCJoinObservationUploadingViewModel(BindingContext.NewObservation, BindingContext.MainObservation, false, fromCreateObservation)
					});
				}
                else
                {
					await Navigation.PushAsync(new BCJoinObservationUploadingPage
					{
						BindingContext = new BCJoinObservationUploadingViewModel(BindingContext.NewObservation, BindingContext.ObservationSummary, false, fromCreateObservation)
					});
				}
            }
            else
            {
				// Outside the create flow, RefreshCommand is registered instead, and nothing is
				// pushed if both MainObservation and ObservationSummary are null.
				BCRootPage.RootPageInstance.RegisterProcessFirstPage(BindingContext.RefreshCommand);
                if (BindingContext.MainObservation != null)
                {
					await Navigation.PushAsync(new BCJoinObservationPage
					{
						BindingContext = new BCJoinObservationViewModel(BindingContext.MainObservation)
					});
				}
                else if (BindingContext.ObservationSummary != null)
                {
					await Navigation.PushAsync(new BCJoinObservationPage
					{
						BindingContext = new BCJoinObservationViewModel(BindingContext.ObservationSummary)
					});
				}
			}
		}

		private void ObservationSummaryTitle_SizeChanged(object sender, EventArgs e)
		{
            var observationSummaryTitle = (InetLabel)sender;
			// TranslatedTitle is measured when it is set, so the arrow follows the text actually
			// shown; one line gives a top margin of -4, and two or more lines give -34.
			int lineCount = textMeter.GetLineCount(BindingContext.ObservationSummary.TranslatedTitle != null ? BindingContext.ObservationSummary.TranslatedTitle : BindingContext.ObservationSummary.Title, observationSummaryTitle.Width, observationSummaryTitle.FontSize, observationSummaryTitle.FontFamily);
			ArrowIcon.Margin = lineCount == 1 ? new Thickness(0, -4, 0, 0) : new Thickness(0, -34, 0, 0);
		}

		void OfficialResponse_SizeChanged(object sender, EventArgs e)
		{
            // Runs on the first layout, or after a translation change while contracted; once a
            // long text has been truncated, loadedOfficialResponse stops later passes unless a
            // translation change reopens them.
            if ((!loadedOfficialResponse) || (changedTranslateOfficialResponse && !expanded))
            {
                var officialResponse = (InetLabel)sender;
                int lineCount = textMeter.GetLineCount(BindingContext.TranslatedOfficialResponse != null ? BindingContext.TranslatedOfficialResponse : BindingContext.OfficialResponse.Response, officialResponse.Width, officialResponse.FontSize, officialResponse.FontFamily);
                // Resets MaxLines to unlimited before deciding, so a response of five lines or
                // fewer shows in full.
                officialResponse.MaxLines = int.MaxValue;

				if (BindingContext.OfficialResponse.Response.IsNotNullOrEmpty() || BindingContext.TranslatedOfficialResponse.IsNotNullOrEmpty())
				{
					if (lineCount > 5)
					{
						//HACK TRICK trunca el texto por una diferencia entre android y iOS en determinar si el texto requiere una línea más debido a puntuación (p.e. si un parrafo termina en ". ")
						if (Device.RuntimePlatform == Device.Android)
						{
							// On Android the string itself is cut to five lines ending in "...";
							// other platforms leave the text intact and let the label truncate it
							// through MaxLines.
							officialResponse.Text = TextUtils.GetTruncatedText(BindingContext.TranslatedOfficialResponse != null ? BindingContext.TranslatedOfficialResponse : BindingContext.OfficialResponse.Response, officialResponse.FontSize, officialResponse.FontFamily, 5, officialResponse.Width, "...");
						}
						else
						{
							officialResponse.LineBreakMode = LineBreakMode.TailTruncation;
							officialResponse.MaxLines = 5;
						}
						loadedOfficialResponse = true;
					}
				}

				// See more shows only for text over five lines while see less is hidden; for
				// example, a seven-line response in the contracted state shows it.
				if (lineCount > 5 && !SeeLessLabel.IsVisible)
                {
					SeeMoreLabel.IsVisible = true;
                }
                else
                {
					SeeMoreLabel.IsVisible = false;
				}
				// Cleared so later size changes for the same translation do not repeat the
				// measurement.
				changedTranslateOfficialResponse = false;
			}
		}

		void SeeMoreDescriptionClicked(object sender, EventArgs e)
		{
            // Expects the label inside a Grid whose children are, in order, a ScrollView, a
            // see-more ContentView and a see-less ContentView; any other layout makes these casts
            // throw.
            var label = (InetLabel)sender;
            label.IsVisible = false;
            var grid = (Grid)label.Parent;
            ((ScrollView)grid.Children[0]).Padding = new Thickness(0, 0, 0, 16);
            var seeMoreView = (ContentView)grid.Children[1];
            var seeLessView = (ContentView)grid.Children[2];
			seeMoreView.IsVisible = false;
			seeLessView.IsVisible = false;
		}

		void StackLayoutSizeChanged(object sender, EventArgs e)
		{
            var stackLayout = (StackLayout)sender;
            // Walks up from StackLayout through ScrollView and Grid to the Frame. Children 1 and 3
            // show only when the content is taller than the frame, so a frame of 100 with content
            // of 140 shows both.
            var grid = (Grid)((ScrollView)stackLayout.Parent).Parent;
            var frame = (Frame)grid.Parent;
			((ContentView)grid.Children[1]).IsVisible = frame.Height < stackLayout.Height;
			((InetLabel)grid.Children[3]).IsVisible = frame.Height < stackLayout.Height;
		}

        async void TranslateObservationSummaryTitleTapped(object sender, EventArgs e)
        {
			// The flag stays set through the request plus a 500 ms pause, so quick repeated taps
			// are ignored rather than queued.
			if (isTranslatingObservationSummaryTitle)
			{
				return;
			}
			try
			{
				isTranslatingObservationSummaryTitle = true;
				if (BindingContext.ObservationSummary?.TranslatedTitle != null)
				{
					// A tap while a translation is shown returns to the original title by clearing
					// it.
					BindingContext.ObservationSummary.TranslatedTitle = null;
				}
				else
				{
					var translation = await BindingContext.GetTranslation(BindingContext.ObservationSummary.ContentId, "title");
					// A null result keeps the original title.
					if (translation != null)
					{
						BindingContext.ObservationSummary.TranslatedTitle = translation;
					}
				}
			}
			catch (Exception)
			{
				// A failed request leaves the text it could not load as it was.
			}
			finally
			{
				await Task.Delay(500);
				isTranslatingObservationSummaryTitle = false;
			}
        }

		async void TranslateObservationDescriptionTapped(object sender, EventArgs e)
		{
			if (isTranslatingObservationDescription)
			{
				return;
			}
			try
			{
				isTranslatingObservationDescription = true;
				// The item comes from the tapped grid's binding context, so each observation
				// toggles its own description.
				var observation = (sender as Grid)?.BindingContext as ObservationItem;
				if (observation.TranslatedDescription != null)
				{
					observation.TranslatedDescription = null;
				}
				else
				{
					var translation = await BindingContext.GetTranslation(observation.ContentId, "description");
					if (translation != null)
					{
						observation.TranslatedDescription = translation;
					}
				}
			}
			catch (Exception)
			{
				// A failed request leaves the text it could not load as it was.
			}
			finally
			{
				await Task.Delay(500);
				isTranslatingObservationDescription = false;
			}
		}

        async void TranslateOfficialResponseTapped(object sender, EventArgs e)
        {
			if (isTranslatingOfficialResponse)
			{
				return;
			}
			try
			{
				isTranslatingOfficialResponse = true;
				if (BindingContext.TranslatedOfficialResponse != null)
				{
					BindingContext.TranslatedOfficialResponse = null;
					// When switching back to the original, the expand state is reapplied only if
					// it changed while the translation was shown, and lastStateExpanded is updated
					// to match.
					if (lastStateExpanded != expanded)
					{
						if (expanded)
						{
							Expand();
							lastStateExpanded = true;
						}
						else
						{
							Contract();
							lastStateExpanded = false;
						}
					}
				}
				else
				{
					var translation = await BindingContext.GetTranslation(BindingContext.OfficialResponse.ContentId, "response");
					if (translation != null)
					{
						BindingContext.TranslatedOfficialResponse = translation;
						// Stores the expand state at translation time for the comparison made when
						// switching back.
						lastStateExpanded = expanded;
					}
					// Set even when no translation came back, which lets
					// OfficialResponse_SizeChanged measure again while contracted.
					changedTranslateOfficialResponse = true;
				}
			}
			catch (Exception)
			{
				// A failed request leaves the text it could not load as it was.
			}
			finally
			{
				await Task.Delay(500);
				isTranslatingOfficialResponse = false;
			}
        }
	}
}
