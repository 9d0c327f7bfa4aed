/*
 * Bundles the mattes that share a name and size, and carries a selection flag. Select and Unselect
 * are the only ways to change that flag after construction.
 */
using System.Collections.Generic;

namespace HotFolderPrint.Application.PartialMattes
{
    public sealed class PartialMatteGroup
    {
        public string Name { get; }

        public string Size { get; }

        public bool Selected { get; private set; }

        /// <summary>
        /// The list reference is stored as passed, so later changes the caller makes to that list
        /// show up in this group.
        /// </summary>
        public List<PartialMatte> PartialMattes { get; }

        public PartialMatteGroup(string name, string size, bool selected, List<PartialMatte> partialMattes)
        {
            Name = name;
            Size = size;
            Selected = selected;
            PartialMattes = partialMattes;
        }

        // Mark the collection as the current selection
        public void Select() => Selected = true;

        // Mark the collection as unselected
        public void Unselect() => Selected = false;
    }
}
