/*
 * Renders a MudBlazor tab strip for a set of routes. The first panel goes back to ReturnUrl, or to
 * the root when none is given, and each TabItem panel navigates to its route. The active tab
 * follows the browser location: it is set on initialization and updated on every navigation whose
 * URL contains BaseRoute. The navigation subscription is removed on Dispose.
 */
using HotFolderPrint.Maui.Resources.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace HotFolderPrint.Maui.Shared;

public class TabNavigationBar : ComponentBase, IDisposable
{
    int activeIndex;

    [Parameter] [SupplyParameterFromQuery] public string? ReturnUrl { get; set; }
    [Parameter] public required List<TabItem> TabItems { get; set; } = [];
    [Parameter] public required string BaseRoute { get; set; }

    [Inject] NavigationManager _navigation { get; set; } = null!;
    [Inject] IStringLocalizer<Localizations> _localizer { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "flex flex-column");
        builder.OpenComponent<MudTabs>(2);
        builder.AddComponentParameter(3, "ApplyEffectsToContainer", true);
        builder.AddComponentParameter(4, "MinimumTabWidth", "140px");
        builder.AddComponentParameter(5, "ActivePanelIndex", activeIndex);
        builder.AddComponentParameter(6, "Class", "bg-black-alpha-90");
        // Panels are indexed in the order they are added, so the back panel is index 0 and
        // TabItems start at index 1.
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(tabs =>
        {
            tabs.OpenComponent<MudTabPanel>(8);
            tabs.AddComponentParameter(9, "Icon",
                "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
            tabs.AddComponentParameter(10, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => _navigation.NavigateTo(ReturnUrl ?? "/")));
            tabs.CloseComponent();

            foreach (var tab in TabItems)
            {
                tabs.OpenComponent<MudTabPanel>(11);
                tabs.AddComponentParameter(12, "Text", _localizer[tab.Localization].Value);
                tabs.AddComponentParameter(13, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => _navigation.NavigateTo(tab.RouteWithReturn)));
                tabs.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        _navigation.LocationChanged += LocationChanged;

        UpdateIndex(_navigation.Uri);
    }

    void LocationChanged(object? _, LocationChangedEventArgs e)
    {
        // Navigations outside BaseRoute leave the current selection unchanged.
        if (e.Location.Contains(BaseRoute))
        {
            UpdateIndex(e.Location);           
        }
    }

    void UpdateIndex(string route)
    {
        // The first item whose Route is a substring of the URL wins. For routes "/a" and "/b" and
        // a URL ending in "/b", FindIndex gives 1, so activeIndex is 2. With no match, FindIndex
        // returns -1 and the back panel at 0 is selected.
        activeIndex = TabItems.FindIndex(x => route.Contains(x.Route)) + 1;
        StateHasChanged();
    }

    public void Dispose()
    {
        _navigation.LocationChanged -= LocationChanged;
    }
}
