/*
 * Runs external programs: a command that returns text, a started Process handle, stopping by name,
 * and a video process.
 */
using System.Diagnostics;

namespace IXVONO.Pi.Processing
{
    public interface IProcessService
    {
        string ProcessCommand(string command, string exeFile = "/bin/bash", bool log = true);

        Process StartProcess(string exe, string args);

        void StopProcess(string processName);

        Process StartVideoProcess(string command);
    }
}
