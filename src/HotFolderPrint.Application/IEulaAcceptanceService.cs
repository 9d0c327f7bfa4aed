/*
 * Reports whether the user still has to accept the license agreement.
 */
namespace HotFolderPrint.Application;

public interface IEulaAcceptanceService
{
    bool RequiresEulaAcceptance { get; }
}
