/*
 * Holds a fixed flag, set at construction, saying whether license acceptance is required.
 */
using HotFolderPrint.Application;

namespace HotFolderPrint.Maui.ResourceCenter.Eula;

public sealed class EulaAcceptanceService(bool requireAcceptance) : IEulaAcceptanceService
{
    public bool RequiresEulaAcceptance { get;  } = requireAcceptance;
}
