/*
 * Shared in-memory copy of the partial matte groups and template print sizes, published to
 * observers. Groups go through a plain Subject, so a subscriber only sees lists set after it
 * subscribes; print sizes go through a BehaviorSubject seeded with an empty list, so a new
 * subscriber gets the latest sizes at once. Set and Remove publish the held list itself, while
 * Select and Unselect change groups in place and publish nothing.
 */
using HotFolderPrint.Application.Printers;
using System.Reactive.Subjects;

namespace HotFolderPrint.Application.PartialMattes.DataAccess;

public sealed class PartialMatteState
{
    private List<PartialMatteGroup> _partialMatteGroups;
    private readonly Subject<List<PartialMatteGroup>> _partialMatteGroupsSubject;

    private List<PrintSize> _printSizes;
    private readonly BehaviorSubject<List<PrintSize>> _printSizesSubject;

    public IObservable<List<PartialMatteGroup>> PartialMatteGroups => _partialMatteGroupsSubject;

    public IObservable<List<PrintSize>> PrintSizes => _printSizesSubject;

    public PartialMatteState()
    {
        _partialMatteGroups = [];
        _partialMatteGroupsSubject = new();

        _printSizes = [];
        _printSizesSubject = new(_printSizes);
    }

    public void Set(List<PartialMatteGroup> partialMatteGroups)
    {
        _partialMatteGroups = partialMatteGroups;
        _partialMatteGroupsSubject.OnNext(_partialMatteGroups);
    }

    public void Set(List<PrintSize> printSizes)
    {
        _printSizes = printSizes;
        _printSizesSubject.OnNext(_printSizes);
    }

    public void Select(PartialMatteGroup partialMatteGroup)
    {
        foreach (var _partialMatteGroup in _partialMatteGroups)
        {
            // Groups are matched by Name: every group with that name is selected and every other
            // group is unselected.
            if (_partialMatteGroup.Name == partialMatteGroup.Name)
            {
                _partialMatteGroup.Select();
            }
            else
            {
                _partialMatteGroup.Unselect();
            }
        }
    }

    public void Unselect(PartialMatteGroup partialMatteGroup)
    {
        foreach (var _partialMatteGroup in _partialMatteGroups)
        {
            // Only groups with the same name change; all others keep their state.
            if (_partialMatteGroup.Name == partialMatteGroup.Name)
            {
                _partialMatteGroup.Unselect();
            }
        }
    }

    public void Remove(PartialMatteGroup partialMatteGroup)
    {
        // Removal uses the list's equality on the object passed, not the Name match used by Select
        // and Unselect.
        _partialMatteGroups.Remove(partialMatteGroup);
        _partialMatteGroupsSubject.OnNext(_partialMatteGroups);
    }
}
