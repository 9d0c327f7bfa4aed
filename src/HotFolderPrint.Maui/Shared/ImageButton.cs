/*
 * Renders a clickable card: a MudPaper holding a localized label above an image, followed by an
 * inline style block that gives the card a hover zoom. BuildRenderTree builds the paper and hands
 * its inner content to BuildContent as a render fragment, which reads the injected localizer each
 * time it renders. Clicks on the paper are forwarded to the parent's OnClick callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace HotFolderPrint.Maui.Shared;

public class ImageButton : ComponentBase
{
    /// <summary>
    /// Hovering scales the card to 105% over .15s; the selector matches the expandable class set on
    /// the paper.
    /// </summary>
    private const string Styles =
        "<style>\n    .expandable {\n        transition: width, height, transform .15s;\n    }\n\n        .expandable:hover {\n            transform: matrix(1.05, 0, 0, 1.05, 0, 0);\n        }\n</style>";

    [Parameter]
    public required EventCallback OnClick { get; set; }

    [Parameter]
    public required string ImageUri { get; set; }

    [Parameter]
    public required string LabelKey { get; set; }

    [Inject]
    private IStringLocalizer<HotFolderPrint.Maui.Resources.Localization.Localizations> l { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, nameof(MudPaper.Class), "p-1 px-3 flex flex-column expandable border-round-xl");
        builder.AddComponentParameter(2, nameof(MudPaper.Elevation), 1);
        // The mouse event arguments are dropped, so the parent's callback takes no parameter.
        builder.AddComponentParameter(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick.InvokeAsync()));
        // Passing the method group as a RenderFragment defers the label lookup until the paper
        // renders its content.
        builder.AddAttribute(4, nameof(MudPaper.ChildContent), (RenderFragment)BuildContent);
        builder.CloseComponent();
        builder.AddMarkupContent(17, "\n\n");
        builder.AddMarkupContent(18, Styles);
    }

    private void BuildContent(RenderTreeBuilder content)
    {
        string label = l[LabelKey];

        content.OpenElement(5, "label");
        content.AddAttribute(6, "class", "text-lg");
        content.AddAttribute(7, "style", "color: var(--mud-palette-primary)");
        content.AddContent(8, label);
        content.CloseElement();
        content.AddMarkupContent(9, "\n    ");

        content.OpenComponent<MudImage>(10);
        content.AddComponentParameter(11, nameof(MudImage.Src), ImageUri);
        // The same localized text serves as the image's alt text.
        content.AddComponentParameter(12, nameof(MudImage.Alt), label);
        content.AddComponentParameter(13, nameof(MudImage.Elevation), 0);
        content.AddComponentParameter(14, nameof(MudImage.Class), "rounded-lg max-w-30rem m-2");
        content.AddComponentParameter(15, nameof(MudImage.Fluid), true);
        content.AddComponentParameter(16, nameof(MudImage.ObjectFit), ObjectFit.Contain);
        content.CloseComponent();
    }
}
