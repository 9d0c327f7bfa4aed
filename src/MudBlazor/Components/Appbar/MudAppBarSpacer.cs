/*
 * Renders one empty div with the flex-grow-1 class, which takes up the leftover space in a flex
 * row.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace MudBlazor
{
    /// <summary>
    /// Passing true turns any use of this class into a compile error.
    /// </summary>
    [Obsolete("Use MudSpacer instead.", true)]
    public class MudAppBarSpacer : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
#pragma warning disable CS0618
            __builder.AddMarkupContent(0, @"<div class=""flex-grow-1""></div>");
#pragma warning restore CS0618
        }
    }
}
