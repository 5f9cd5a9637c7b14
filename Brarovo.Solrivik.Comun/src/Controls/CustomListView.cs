using FFImageLoading;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class CustomListView : ListView
    {
        public bool PauseImageLoadingWhenScrollingInAndroid { get; set; }

        //Reanudar cargas de imágenes cuando el listado se ha cargado en una página que ha dejado de ser visible (no está activa)
        public void OnDisappearing()
        {
            if (PauseImageLoadingWhenScrollingInAndroid)
            {
                // The pause is shared across the app, so a hidden list that never reaches Idle
                // would otherwise keep every image paused.
                ImageService.Instance.SetPauseWork(false, false);
            }
        }


        //Se ha modificado el estado del scroll
        public void OnScrollStateChanged(ScrollState scrollState)
        {
            if (!PauseImageLoadingWhenScrollingInAndroid)
            {
                return;
            }

            // Other states leave the pause unchanged, so loading stays paused from a fling until
            // Idle.
            switch (scrollState)
            {
                //Parar cargas de imágenes cuando el listado se está moviendo debido a un impulso provocado por el usuario
                case ScrollState.Fling:
                    ImageService.Instance.SetPauseWork(true, false);
                    break;

                //Reanudar cargas de imágenes cuando el listado está parado
                case ScrollState.Idle:
                    ImageService.Instance.SetPauseWork(false, false);
                    break;
            }
        }

    }
}
