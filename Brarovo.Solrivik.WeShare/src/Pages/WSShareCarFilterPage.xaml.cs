/*
 * Makes the distance slider on the filter page show thumb values as whole metres below 1000 and as
 * kilometres with at most one decimal otherwise.
 */
using System;
using Xamarin.Forms;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.ContentViews;
using FFImageLoading.Forms;
using Xamarin.RangeSlider.Common;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSShareCarFilterPage : WSShareCarFilterPageXaml
    {

        public WSShareCarFilterPage()
        {
            // The XAML must load first so that DistanceRangeSlider exists before its formatter is
            // assigned.
            InitializeComponent();

            //Asignamos el formatdor de las etiquetas del control
            DistanceRangeSlider.FormatLabel = new Func<Thumb, float, string>(FormaLabel);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private String FormaLabel(Thumb thumb, float val)
        {
            // La menor medida es el metro
            if (val < 1000)
                return val.ToString("0.") + "m";

            // For example, 1500 becomes 1.5km and 1040 becomes 1km.
            Double temp = (val / 1000f);
            return temp.ToString("0.#") + "km";

        }

    }
}
