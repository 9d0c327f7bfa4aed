/*
 * Keeps the in-memory border groups and print sizes shared by the border command handlers, and
 * pushes each new list to observers. The list handler fills it through Set. The select, unselect
 * and delete handlers then edit it. Selection changes alter the group objects in place and emit
 * nothing.
 */
using System.Reactive.Subjects;
using HotFolderPrint.Application.Borders;
using HotFolderPrint.Application.Printers;

namespace HotFolderPrint.Application.Borders.DataAccess;

public sealed class BorderState
{
    private List<BorderGroup> _borderGroups;
    /// <summary>
    /// Plain subject: a subscriber that arrives after a Set gets nothing until the next Set or
    /// Remove.
    /// </summary>
    private readonly Subject<List<BorderGroup>> _borderGroupsSubject;
    private List<PrintSize> _printSizes;
    /// <summary>
    /// Replays the latest list to each new subscriber, starting with the empty one from the
    /// constructor.
    /// </summary>
    private readonly BehaviorSubject<List<PrintSize>> _printSizesSubject;
    public IObservable<List<BorderGroup>> BorderGroups => _borderGroupsSubject;
    public IObservable<List<PrintSize>> PrintSizes => _printSizesSubject;

    public BorderState()
    {
        _borderGroups = new List<BorderGroup>();
        _borderGroupsSubject = new Subject<List<BorderGroup>>();
        _printSizes = new List<PrintSize>();
        _printSizesSubject = new BehaviorSubject<List<PrintSize>>(_printSizes);
    }

    public void Set(List<BorderGroup> borderGroups)
    {
        _borderGroups = borderGroups;
        _borderGroupsSubject.OnNext(_borderGroups);
    }

    public void Set(List<PrintSize> printSizes)
    {
        _printSizes = printSizes;
        _printSizesSubject.OnNext(_printSizes);
    }

    /// <summary>
    /// Matches on Name, not reference, and unselects every other group.
    /// </summary>
    public void Select(BorderGroup borderGroup)
    {
        foreach (var _borderGroup in _borderGroups)
        {
            if (_borderGroup.Name == borderGroup.Name)
            {
                _borderGroup.Select();
            }
            else
            {
                _borderGroup.Unselect();
            }
        }
    }

    public void Unselect(BorderGroup borderGroup)
    {
        foreach (var _borderGroup in _borderGroups)
        {
            if (_borderGroup.Name == borderGroup.Name)
            {
                _borderGroup.Unselect();
            }
        }
    }

    /// <summary>
    /// Finds the group by the list's own equality, not by Name, then re-emits the same list
    /// instance.
    /// </summary>
    public void Remove(BorderGroup borderGroup)
    {
        _borderGroups.Remove(borderGroup);

        _borderGroupsSubject.OnNext(_borderGroups);
    }
}
