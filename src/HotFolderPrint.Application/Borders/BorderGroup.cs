/*
 * A named set of borders for one size with a selection flag that only Select and Unselect change;
 * the constructor keeps the border list it is given, not a copy.
 */
namespace HotFolderPrint.Application.Borders;

public sealed class BorderGroup
{
    public string Name { get; }

    public string Size { get; }

    public bool Selected { get; private set; }

    public List<Border> Borders { get; }

    public BorderGroup(string name, string size, bool selected, List<Border> borders)
    {
        Name = name;
        Size = size;
        Selected = selected;
        Borders = borders;
    }

    public void Select()
    {
        Selected = true;
    }

    public void Unselect()
    {
        Selected = false;
    }
}
