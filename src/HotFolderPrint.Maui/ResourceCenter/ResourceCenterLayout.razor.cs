/*
 * Layout for the resource pages; builds three tabs, each passed the ReturnUrl read from the query
 * string.
 */
using Microsoft.AspNetCore.Components;

namespace HotFolderPrint.Maui.ResourceCenter;

public partial class ResourceCenterLayout : LayoutComponentBase
{
    [SupplyParameterFromQuery]
    [Parameter]
    public string ReturnUrl { get; set; }

    private List<Shared.TabItem> resourceCenterTabs = [];

    protected override void OnInitialized()
    {
        // Built here, not in the field initializer, because parameters such as ReturnUrl are set
        // before OnInitialized runs.
        resourceCenterTabs = [
            new Shared.TabItem("/resources/update", "Version", ReturnUrl),
            new Shared.TabItem("/resources/userguide", "UserGuide", ReturnUrl),
            new Shared.TabItem("/resources/eula", "Eula", ReturnUrl)];
    }
}
