/*
 * Shows the project's statistics on the detail page in the app's language. If the binding context
 * is already translated, the parameterless ShowStatistics is called. Otherwise the number and
 * concept translations are fetched in one request, filtered to the app locale, and paired by index
 * into new statistics.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.Comun.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCProjectDetailPage : BCProjectDetailPageXaml
    {
        /// <summary>
        /// If either translated list is missing or the counts disagree, the method returns without
        /// showing any statistics.
        /// </summary>
        private async Task LoadAndTranslateStatisticsAsync()
        {
            if (BindingContext.IsTranslated)
            {
                this.ShowStatistics();
                return;
            }

            var numberPath = "numbers.number";
            var conceptPath = "numbers.concept";

            var translatations = await BindingContext.GetMultipleTranslations(new List<string> { numberPath, conceptPath }, true);

            var appLanguage = LocalizeService.GetLocale().Replace('-', '_'); // Formateamos el idioma de la App para igualarlo al idioma de las traducciones: ej. "es-ES" = "es_ES"

            // Any null step in this chain gives a null list. Only the first entry for the path and
            // its first translation are read.
            var translatedNumbers = translatations?.Translation?.Where(x => x.Path == numberPath)?.FirstOrDefault()?.Translation?.FirstOrDefault()?.Values?.Where(x => x.Key == appLanguage)?.Select(x => x.Value)?.ToList();
            var translatedConcepts = translatations?.Translation?.Where(x => x.Path == conceptPath)?.FirstOrDefault()?.Translation?.FirstOrDefault()?.Values?.Where(x => x.Key == appLanguage)?.Select(x => x.Value)?.ToList();

            if (translatedNumbers != null && translatedConcepts != null)
            {
                if (translatedNumbers.Count().Equals(translatedConcepts.Count())) // Nos aseguramos que el número de números sea igual que el de concepto
                {
                    // This check keeps the loop below from indexing past the end of either
                    // translated list.
                    if (translatedNumbers.Count().Equals(BindingContext.ProjectItem.Statistics.Count())) // Nos aseguramos que el número de estadísticas traducidas sea igual que las originales
                    {
                        var newStatistics = new List<Model.BCStatistic>();
                        // Pairs entries by position, so with three statistics numbers[2] joins
                        // concepts[2].
                        for (int i = 0; i < BindingContext.ProjectItem.Statistics.Count(); i++)
                        {
                            var newStatistic = new Model.BCStatistic()
                            {
                                Number = translatedNumbers[i],
                                Concept = translatedConcepts[i]
                            };

                            newStatistics.Add(newStatistic);
                        }

                        // With zero original statistics nothing is shown.
                        if (newStatistics.Count() > 0)
                        {
                            this.ShowStatistics(newStatistics);
                        }
                    }
                }
            }
        }
    }
}
