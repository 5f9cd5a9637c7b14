/*
 * Toggles machine translations on a project detail page between original and translated text, and
 * shows or hides a scroll-to-top arrow. Each tap handler sets its own busy flag, ignores taps
 * while it is set, swallows any exception and clears the flag half a second after the work ends.
 * The project-details handler runs the goals, scope, statistics and team updates together, then
 * flips the shared IsTranslated flag. The observation and participation handlers each toggle a
 * single item's title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.ViewModels;

using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Extensions;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCProjectDetailPage : BCProjectDetailPageXaml
    {
        private async void TranslateDetailsProjectTapped(object sender, EventArgs e)
        {
            if (isTranslatingProjectDetails)
            {
                return;
            }

            try
            {
                isTranslatingProjectDetails = true;

                // The four updates run concurrently. Goals and team read IsTranslated before the
                // next line flips it, so each restores the originals when it was true and fetches
                // translations when it was false. If any task throws, the flag is never flipped.
                await Task.WhenAll(TranslateGoals(), TranslateScope(), LoadAndTranslateStatisticsAsync(), TranslateTeam());

                BindingContext.IsTranslated = !BindingContext.IsTranslated;
            }
            catch (Exception)
            {
                // A failed request leaves the text it could not load as it was.
            }
            finally
            {
                // The busy flag stays set for 500 ms after the work ends, so taps in that window
                // are also ignored.
                await Task.Delay(500);
                isTranslatingProjectDetails = false;
            }
        }

        private async Task TranslateGoals()
        {
            if (BindingContext.IsTranslated)
            {
                ShowGoals();
            }
            else
            {
                // A null response or a null list leaves the goals as they are shown.
                var goalsList = (await BindingContext.GetMultipleTranslations(new List<string?> { "goals" }))?.TranslatedList;

                if (goalsList is not null)
                {
                    ShowGoals(goalsList);
                }
            }

        }
        private async Task TranslateScope()
        {
            // Scope toggles on whether a translated scope is stored, not on IsTranslated. Clearing
            // it returns to the original, and setting it shows the translation.
            if (BindingContext.ProjectItem.TranslatedScope is not null)
            {
                BindingContext.ProjectItem.TranslatedScope = null;
            }
            else
            {
                string? translatedScope = await BindingContext.GetTranslation(BindingContext.ProjectItem.ContentId, "scope");

                if (translatedScope is not null)
                {
                    BindingContext.ProjectItem.TranslatedScope = translatedScope;
                }
            }
        }

        private async Task TranslateTeam()
        {
            if (BindingContext.IsTranslated)
            {
                ShowTeam();
            }
            else
            {
                var teamList = (await BindingContext.GetMultipleTranslations(new List<string?> { "team.job" }))?.TranslatedList;

                if (teamList is not null)
                {
                    if (BindingContext.ProjectItem?.Members is not null)
                    {
                        // Translated jobs are paired with members by position, and only when the
                        // counts match. For example, with 3 members and 3 jobs, member 1 keeps its
                        // Name and gets teamList[1] as its Job. A count mismatch leaves the team
                        // unchanged.
                        if (teamList.Count().Equals(BindingContext.ProjectItem.Members.Count()))
                        {
                            List<BCTeamMember> translatedTeamMembers = new();

                            for (int i = 0; i < BindingContext.ProjectItem.Members.Count(); i++)
                            {
                                BCTeamMember teamMember = new()
                                {
                                    Name = BindingContext.ProjectItem.Members[i].Name,
                                    Job = teamList[i]
                                };

                                translatedTeamMembers.Add(teamMember);
                            }

                            // With zero members the list stays empty, so nothing is redrawn.
                            if (translatedTeamMembers.Count() > 0)
                            {
                                ShowTeam(translatedTeamMembers);
                            }
                        }
                    }
                }
            }
        }

        private async void TranslateObservationSummaryTapped(object sender, EventArgs e)
        {
            if (isTranslatingObservationSummary)
            {
                return;
            }

            try
            {
                isTranslatingObservationSummary = true;

                // The tapped Grid carries the observation as its BindingContext, and that item is
                // what gets toggled.
                Grid grid = sender as Grid;
                ObservationSummaryItem observationItem = grid?.BindingContext as ObservationSummaryItem;

                // A title that is already translated is cleared and the list is redrawn, which
                // shows the original again. The early return still runs the finally block.
                if (observationItem?.TranslatedTitle is not null)
                {
                    observationItem.TranslatedTitle = null;

                    ShowInspiredObservations();

                    return;
                }

                // A null translation leaves the title untranslated and skips the redraw.
                string? translatedTitle = await BindingContext.GetTranslation(observationItem.ContentId, "title");

                if (translatedTitle is not null)
                {
                    observationItem.TranslatedTitle = translatedTitle;

                    ShowInspiredObservations();
                }
            }
            catch (Exception)
            {
                // A failed request leaves the text it could not load as it was.
            }
            finally
            {
                await Task.Delay(500);
                isTranslatingObservationSummary = false;
            }
        }

        private async void TranslateParticipationTapped(object sender, EventArgs e)
        {
            if (isTranslatingParticipation)
            {
                return;
            }

            try
            {
                isTranslatingParticipation = true;

                Grid grid = sender as Grid;
                BCParticipationItem participationItem = grid?.BindingContext as BCParticipationItem;

                // Clearing TranslatedTitle restores the original title. Unlike the observation
                // handler, this path redraws nothing itself.
                if (participationItem?.TranslatedTitle is not null)
                {
                    participationItem.TranslatedTitle = null;
                    return;
                }

                // This calls the translation service directly, with the content type
                // "PARTICIPATION" and only the "title" field. It then takes the first returned
                // entry whose Field is "title". If there is no such entry, TranslatedTitle becomes
                // null.
                var translations = await bcTranslateService.PostTranslation(participationItem.ContentId, "PARTICIPATION", new string[] { "title" });

                if (translations is not null)
                {
                    participationItem.TranslatedTitle = translations.TranslatedFields.FirstOrDefault(tf => tf.Field == "title")?.TranslatedValue.Value;
                }
            }
            catch (Exception)
            {
                // A failed request leaves the text it could not load as it was.
            }
            finally
            {
                await Task.Delay(500);
                isTranslatingParticipation = false;
            }
        }

        void MainScrollView_Scrolled(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            // The arrow shows only past 750 units of vertical scroll. For example, ScrollY 800
            // shows it, and 750 hides it. A null BindingContext leaves everything unchanged.
            if (e.ScrollY > 750 && BindingContext is not null)
            {
                BindingContext.ShowScrollToTopArrow = true;

            }
            else if (BindingContext is not null)
            {
                BindingContext.ShowScrollToTopArrow = false;
            }
        }
    }
}
