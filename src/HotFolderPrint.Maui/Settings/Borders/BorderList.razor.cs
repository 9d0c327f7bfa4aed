/*
 * Code-behind for the border settings page, which lists border groups for one print size. On start
 * it takes the print size from the query string, picks the "m_" prefix when the saved unit is
 * metric, subscribes to the shared border state's group and print size streams, then sends a list
 * command. The lists shown are filled only through those subscriptions, not from the command's
 * return. User actions send list, select, unselect or delete commands through the mediator, or
 * navigate to the add page.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Borders.DataAccess;
using HotFolderPrint.Application.Borders.UseCases;
using HotFolderPrint.Application.Printers;
using HotFolderPrint.Application.Settings;
using HotFolderPrint.Maui.Resources.Localization;
using HotFolderPrint.Maui.Shared;
using MediatR;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace HotFolderPrint.Maui.Settings.Borders
{
    [Route("/settings/borders")]
    [Layout(typeof(SettingsLayout))]
    public partial class BorderList : ComponentBase, IDisposable
    {
        [Inject] private IApplicationSettingsRepository _settings { get; set; }
        [Inject] private IStringLocalizer<PrintSizeLocalizations> _p { get; set; }
        [Inject] private IStringLocalizer<Localizations> _localizer { get; set; }
        [Inject] private NavigationManager _navigation { get; set; }
        [Inject] private BorderState _state { get; set; }
        [Inject] private IMediator _mediator { get; set; }
        [SupplyParameterFromQuery][Parameter] public string printSize { get; set; }
        private List<PrintSize> printSizes { get; set; } = [];
        public string PrintSizeLocalizerPrefix = "i_";
        /// <summary>
        /// Used when no printSize query parameter is supplied.
        /// </summary>
        private string selectedPrintSize { get; set; } = "s4x6";
        private List<BorderGroup> borderGroups { get; set; } = [];
        private List<IDisposable> subscriptions = [];

        protected override async Task OnInitializedAsync()
        {
            if (printSize != null)
                selectedPrintSize = printSize!;

            var settings = await _settings.GetAsync();
            if (settings.MeasurementUnit == MeasurementUnit.Metric)
                PrintSizeLocalizerPrefix = "m_";

            // Each emission replaces the whole list, and InvokeAsync re-renders on the renderer's
            // context, since the stream may push from elsewhere.
            subscriptions.AddRange([
                _state.BorderGroups.Subscribe(bg => { borderGroups = bg; InvokeAsync(StateHasChanged); }),
                _state.PrintSizes.Subscribe(ps => { printSizes = ps; InvokeAsync(StateHasChanged); }),
            ]);

            await _mediator.Send(new ListBorderGroupsCommand(selectedPrintSize));
        }

        public void AddBorder() => _navigation.NavigateTo($"/settings/borders/add?printSize={selectedPrintSize}");

        public async void Change(string printSize)
        {
            // Kept so AddBorder passes the current size to the add page.
            selectedPrintSize = printSize;
            await _mediator.Send(new ListBorderGroupsCommand(selectedPrintSize));
        }

        public async void Select(BorderGroup borderGroup)
        {
            // Toggles the group: the Selected flag picks select or unselect.
            if (!borderGroup.Selected)
                await _mediator.Send(new SelectBorderGroupCommand(borderGroup));
            else
                await _mediator.Send(new UnselectBorderGroupCommand(borderGroup));
            StateHasChanged();
        }

        public async void Delete(BorderGroup borderGroup) => await _mediator.Send(new DeleteBorderGroupCommand(borderGroup));

        public void Dispose()
        {
            // Stops the state streams from calling back into a removed component.
            subscriptions.ForEach(subscription => subscription.Dispose());
            ThumbnailCancellation.Cancel();
        }
    }
}
