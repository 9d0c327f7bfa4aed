/*
 * MediatR request carrying one flag: whether the screen should be kept on.
 */
using MediatR;

namespace HotFolderPrint.Application
{
    public sealed class SetKeepScreenOnCommand : IRequest
    {
        public bool KeepScreenOn { get; }

        public SetKeepScreenOnCommand(bool keepScreenOn)
        {
            KeepScreenOn = keepScreenOn;
        }
    }
}
