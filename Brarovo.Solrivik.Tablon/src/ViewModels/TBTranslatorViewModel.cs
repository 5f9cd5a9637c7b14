/*
 * Holds the URL passed to the constructor and a close command. The command hides the current modal
 * on TBRootPage.CurrentRootPage and starts this without awaiting it, so the command returns at
 * once.
 */
using Brarovo.Solrivik.Tablon.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBTranslatorViewModel: TBBaseViewModel
    {
        public Command CloseCommand { get; private set; }

        private string url;
        public string Url { 
            get { return url; } 
            set { 
                base.SetProperty<string>(ref url, value);
            }
        }


        public TBTranslatorViewModel(string url)
        {
            this.Url = url;
            this.CloseCommand = new Command(this.Close);
        }

        private void Close()
        {
            TBRootPage.CurrentRootPage.HideModalAsync().ConfigureAwait(false);
        }


    }
}
