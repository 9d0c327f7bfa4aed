/*
 * User guide page that picks which localized PDF to show. At startup it checks whether a guide
 * file exists for the saved settings language and otherwise keeps English, and PdfPath builds the
 * file path from that choice. A separate method opens an external page in a new window through
 * JavaScript.
 */
using HotFolderPrint.Application.FileSystem;
using HotFolderPrint.Application.Settings;
using HotFolderPrint.Maui.Resources.Localization;
using HotFolderPrint.Maui.Services;
using HotFolderPrint.Maui.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using MudBlazor;

namespace HotFolderPrint.Maui.ResourceCenter.UserGuide;

[Route("/resources/userguide")]
[Layout(typeof(ResourceCenterLayout))]
public partial class UserGuide : ComponentBase
{
    [Inject]private JSInterop _clipBoard { get; set; }
    [Inject]private IJSRuntime _js { get; set; }
    [Inject]private IStringLocalizer<Localizations> _l { get; set; }
    [Inject]private IApplicationSettingsRepository _settings { get; set; }
    [Inject]private IFileSystemRepository _fileSystem { get; set; }
    /// <summary>
    /// Stays "en" unless OnInitializedAsync finds a PDF for the settings language.
    /// </summary>
    private string LangCode { get; set; } = "en";

    private string PdfPath => _fileSystem.GetLocalFilePath(
                                _fileSystem.GetLocalDirectory("Res", "UserGuide"),
                                $"UserGuide_{LangCode}.pdf");

    protected override async Task OnInitializedAsync()
    {
        var languageCode = (await _settings.GetAsync()).Language.TwoLetterISOLanguageName;
        var path = Path.Combine(_fileSystem.GetLocalDirectory("Res", "UserGuide"), $"UserGuide_{languageCode}.pdf");
        // For example, a German setting gives "de", so UserGuide_de.pdf is checked; if it is
        // missing, English is kept.
        if (File.Exists(path))
        {
            LangCode = languageCode;
        }
    }

    public async void OpenUserGuideLink()
    {
        await _js.InvokeVoidAsync("open", "https://printer-vendor.example/en-us/Software/Hot-Folder", "_blank"); 
    }
}
