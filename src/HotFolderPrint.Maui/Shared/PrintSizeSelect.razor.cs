/*
 * Renders a MudSelect of print sizes whose item labels come from a localizer keyed by a unit
 * prefix plus the size name, optionally followed by the printer name. OnInitializedAsync reads the
 * settings once to pick the prefix and whether printer names are shown. Blazor awaits it before
 * OnParametersSet, which then sizes the control to fit the longest label. Selection changes go
 * straight to the parent's ValueChanged.
 */
using HotFolderPrint.Application.Print;
using HotFolderPrint.Application.Settings;
using HotFolderPrint.Maui.Resources.Localization;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

using MudBlazor;

namespace HotFolderPrint.Maui.Shared;

public class PrintSizeSelect : ComponentBase
{
    [Parameter, EditorRequired] public required DisplayPrintSize Value { get; set; }
    [Parameter] public EventCallback<DisplayPrintSize> ValueChanged { get; set; }
    [Parameter, EditorRequired] public required IEnumerable<DisplayPrintSize> PrintSizes { get; set; }

    [Inject] private IApplicationSettingsRepository _settings { get; set; } = default!;
    [Inject] private IStringLocalizer<PrintSizeLocalizations> p { get; set; } = default!;

    /// <summary>
    /// "i_" unless the settings say metric, in which case it becomes "m_"; for a PrintSize of "A"
    /// the key is "i_A" or "m_A".
    /// </summary>
    private string PrintSizeLocalizerPrefix = "i_";
    private bool printerSelection;
    private string widthStyle = "min-width:10rem !important;width:auto !important;";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudSelect<DisplayPrintSize>>(0);
        builder.AddComponentParameter(1, "Value", Value);
        // Wrapping the parent's callback with this component as receiver also re-renders this
        // component after a selection.
        builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<DisplayPrintSize>(this, ValueChanged));
        builder.AddComponentParameter(3, "Label", "");
        builder.AddComponentParameter(4, "Variant", Variant.Outlined);
        builder.AddComponentParameter(5, "Class", "bg-white print-size");
        builder.AddComponentParameter(6, "PopoverClass", "custom-print-popover");
        builder.AddComponentParameter(7, "Style", widthStyle);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(items =>
        {
            foreach (var size in PrintSizes ?? Enumerable.Empty<DisplayPrintSize>())
            {
                items.OpenComponent<MudSelectItem<DisplayPrintSize>>(9);
                items.AddComponentParameter(10, "Value", size);
                items.AddAttribute(11, "ChildContent", (RenderFragment)(text =>
                {
                    // With printer selection on, the label reads "size - printer", so the same
                    // size on different printers appears as separate entries.
                    text.AddContent(12, printerSelection
                        ? $"{p[PrintSizeLocalizerPrefix + size.PrintSize]} - {size.PrinterName}"
                        : p[PrintSizeLocalizerPrefix + size.PrintSize].Value);
                }));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        var settings = await _settings.GetAsync();
        if (settings.MeasurementUnit == MeasurementUnit.Metric)
        {
            PrintSizeLocalizerPrefix = "m_";
        }
        printerSelection = settings.PrinterSelection;
    }

    protected override void OnParametersSet()
    {
        // With no sizes, widthStyle keeps its previous value.
        if (PrintSizes == null || !PrintSizes.Any())
            return;

        if (!printerSelection)
        {
            widthStyle = "min-width:10rem !important;width:auto !important;";
            return;
        }

        // Builds the same labels as the render does and takes the one with the most characters.
        var maxItem = PrintSizes
            .Select(s => $"{p[PrintSizeLocalizerPrefix + s.PrintSize]} - {s.PrinterName}")
            .OrderByDescending(t => t?.Length ?? 0)
            .FirstOrDefault() ?? string.Empty;

        // Eight ch are added to the label length; a 22-character label gives a min-width and width
        // of 30ch.
        int chWidth = maxItem.Length + 8;
        widthStyle = $"min-width:{chWidth}ch;width:{chWidth}ch;";
    }
}
