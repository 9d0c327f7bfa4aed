/*
 * Routable page that shows the license agreement PDF in a PdfViewer and picks the file by
 * language. LangCode starts as "en". After OnInitializedAsync reads the application settings, it
 * switches to the settings language's two-letter code, but only if a matching PDF exists in the
 * local Res/Eula directory. PdfPath is computed on every render, so the viewer's Url follows
 * LangCode once the page re-renders.
 */
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Settings;
using HotFolderPrint.Maui.Shared.PdfViewer;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace HotFolderPrint.Maui.ResourceCenter.Eula;

[Route("/resources/eula")]
[Layout(typeof(ResourceCenterLayout))]
public class Eula : ComponentBase
{
    [Inject] private IApplicationSettingsRepository _settings { get; set; }
    [Inject] private IFileSystemRepository _fileSystem { get; set; }

    private string PdfPath => _fileSystem.GetLocalFilePath(_fileSystem.GetLocalDirectory("Res", "Eula"), $"Eula_{LangCode}.pdf");
    private string LangCode { get; set; } = "en";

    /// <summary>
    /// If the settings load yields, a render can happen before LangCode changes, so the viewer may
    /// first get the English path.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "w-full h-full flex flex-column align-items-center");
        builder.OpenComponent<PdfViewer>(2);
        builder.AddComponentParameter(3, "Url", PdfPath);
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected async override Task OnInitializedAsync()
    {
        var settings = await _settings.GetAsync();
        var localEulaLanguageDirectory = _fileSystem.GetLocalDirectory("Res", "Eula");
        // Example: a German language setting gives Eula_de.pdf; if that file is missing, LangCode
        // stays "en".
        var localEulaPath = Path.Combine(localEulaLanguageDirectory, $"Eula_{settings.Language.TwoLetterISOLanguageName}.pdf");

        if (File.Exists(localEulaPath))
        {
            LangCode = settings.Language.TwoLetterISOLanguageName;
        }
    }
}
