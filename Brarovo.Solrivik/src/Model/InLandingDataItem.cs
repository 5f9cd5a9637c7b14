/*
 * Wraps one landing-page record in bindable form. It copies the record's identifier, title,
 * required title and date, and turns each header and footer into an InLandingHeaderItem or
 * InLandingFooterItem wrapper.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.Model
{
    public class InLandingDataItem : ObservableObject
    {
        public string Id { get => id; set => SetProperty(ref id, value); }
        private string id;

        public string Date { get => date; set => SetProperty(ref date, value); }
        private string date;

        public string Title { get => title; set => SetProperty(ref title, value); }
        private string title;

        public string TitleRequired { get => titleRequired; set => SetProperty(ref titleRequired, value); }
        private string titleRequired;

        public IList<InLandingHeaderItem> Headers { get => headers; set => SetProperty(ref headers, value); }
        private IList<InLandingHeaderItem> headers;

        public IList<InLandingFooterItem> Footers { get => footers; set => SetProperty(ref footers, value); }
        private IList<InLandingFooterItem> footers;

        public InLandingDataItem(InLandingData landingData)
        {
            // With a null record every property stays null, including Headers and Footers.
            if (landingData == null)
            {
                return;
            }

            Id = landingData.Id;
            Title = landingData.Title;
            TitleRequired = landingData.TitleRequired;
            Date = landingData.Date;

            // Once a record is present, Headers and Footers are new lists that are empty when the
            // source has none, so readers can enumerate them without a null check. Source entries
            // are walked only when IsNotNullOrEmpty holds.
            Headers = new List<InLandingHeaderItem>();
            if (landingData.Headers.IsNotNullOrEmpty())
            {
                foreach (var head in landingData.Headers)
                {
                    Headers.Add(new InLandingHeaderItem(head));
                }
            }

            Footers = new List<InLandingFooterItem>();
            if (landingData.Footers.IsNotNullOrEmpty())
            {
                foreach (var foot in landingData.Footers)
                {
                    Footers.Add(new InLandingFooterItem(foot));
                }
            }
        }

    }
}
