/*
 * Shows a participation's evidences in one of three layouts chosen by how many there are. When the
 * binding context allows the state to change, it then reloads status fields from the participation
 * service, refreshes the user's unique evidence and notifies the parent. Finally it sets the
 * action button from those refreshed values, so the fetch must finish before the button is
 * decided.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Services;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.BoostTheChange.Model.Participation;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCParticipationDetailPage : BCParticipationDetailPageXaml
    {
        /// <summary>
        /// Being async void, callers cannot await this and do not receive exceptions from the
        /// awaited service calls.
        /// </summary>
        private async void RefreshComponents()
        {
            lastPositionLoaded = 0;
            // If ParticipationItem or Evidences is null, every count comparison is false, so no
            // branch runs and visibility stays as it was.
            if (BindingContext.ParticipationItem?.Evidences?.Count > 1)
            {
                ParticipationsLabel.IsVisible = true;
                CardsRefreshContainer.IsVisible = true;
                SingleParticipation.IsVisible = false;
                CarouselView.Carousel.ItemsSource = BindingContext.ParticipationItem.Evidences;
                // Height is the description height plus a fixed per-platform offset, e.g. 100
                // gives 437 on Android and 423 elsewhere.
                CarouselView.Carousel.HeightRequest = Device.RuntimePlatform == Device.Android ? carouselDescriptionHeight + 337 : carouselDescriptionHeight + 323;
            }
            else if (BindingContext.ParticipationItem?.Evidences?.Count == 1)
            {
                ParticipationsLabel.IsVisible = true;
                CardsRefreshContainer.IsVisible = false;
                SingleParticipation.IsVisible = true;
                // The following line assumes the first child is a Grid whose first child is a
                // Frame, otherwise the casts throw.
                SingleParticipation.ItemsSource = new List<BCEvidenceItem> { BindingContext.ParticipationItem?.Evidences[0] };
                ((Frame)((Grid)SingleParticipation.Children[0]).Children[0]).HeightRequest = Device.RuntimePlatform == Device.Android ? singleDescriptionHeight + 312 : singleDescriptionHeight + 318;
            }
            else if (BindingContext.ParticipationItem?.Evidences?.Count == 0)
            {
                CardsRefreshContainer.IsVisible = false;
                SingleParticipation.IsVisible = false;
                ParticipationsLabel.IsVisible = false;
            }

            // Me traigo los datos del challenge (no me vale lo que venga del detalle del proyecto)
            if (BindingContext.StateCanChange)
            {
                // Only four status fields are copied onto the existing item, so the object the
                // page is bound to stays the same.
                var bcParticipation = await participationService.GetParticipation(BindingContext.ParticipationItem.ContentId);
                var participationItem = new BCParticipationItem(bcParticipation, BindingContext.ProjectItem);
                BindingContext.ParticipationItem.Status = participationItem.Status;
                BindingContext.ParticipationItem.CanParticipate = participationItem.CanParticipate;
                BindingContext.ParticipationItem.StatusIsOngoing = participationItem.StatusIsOngoing;
                BindingContext.ParticipationItem.UniqueParticipation = participationItem.UniqueParticipation;
                await BindingContext.GetUniqueEvidence();
                refreshParentAction?.Invoke();
            }

            // Cleared whether or not the fetch ran, so later refreshes skip the service call until
            // the flag is set again.
            BindingContext.StateCanChange = false;
            // Participating takes priority over showing the user's own participation, and with
            // neither the button is hidden.
            if (BindingContext.ParticipationItem.CanParticipate)
            {
                NextButton.Text = TextResources.bc_participate.ToUpper();
                NextButtonGrid.IsVisible = true;
            }
            else if (BindingContext.CurrentUserUniqueEvidence != null)
            {
                NextButton.Text = TextResources.bc_my_participation.ToUpper();
                NextButtonGrid.IsVisible = true;
            }
            else
            {
                NextButtonGrid.IsVisible = false;
            }

        }
    }
}
