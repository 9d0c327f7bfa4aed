/*
 * Starts operating-system commands and processes and logs what they do. ProcessCommand runs one
 * command to completion through a given executable with "-c" and returns its output. StartProcess
 * and StartVideoProcess return processes that are still running, so the caller owns them and must
 * dispose them. StopProcess kills every running process with a given name. The injected logger is
 * the only shared state.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace IXVONO.Pi.Processing;

/// <summary>
/// A service to forward control messages to the underlying OS
/// </summary>

public class ProcessService : IProcessService
{
    private readonly ILogger<IProcessService> _logger;

    public ProcessService(ILogger<IProcessService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Send a command via bash
    /// </summary>
    public string ProcessCommand(string command, string exeFile, bool log)
    {
        var result = string.Empty;
        // Starts as null; the handler appends each stderr line with no separator, and a null
        // end-of-stream line leaves the text unchanged, so an empty stream ends as null or "".
        string errorOutput = null;
        string data = null;

        if (log) _logger.LogInformation("Process command: " + command);

        using var process = new Process
        {
            StartInfo =
            {
                ArgumentList = { "-c", command },
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            }
        };

        process.ErrorDataReceived += (sender, e) =>
        {
            errorOutput += e.Data;
        };
        process.StartInfo.FileName = exeFile;
        process.Start();

        // Stderr is drained asynchronously before the blocking stdout read, so a child that fills
        // its stderr pipe cannot stall while stdout is being read to its end.
        process.BeginErrorReadLine();
        data = process.StandardOutput.ReadToEnd();
        process.WaitForExit();

        if (!string.IsNullOrEmpty(data)) result = data;
        // Stderr wins over stdout: stdout "ok" with stderr "warn" returns "warn", and no output at
        // all returns string.Empty.
        if (!string.IsNullOrEmpty(errorOutput)) result = errorOutput;

        if (log) _logger.LogInformation("Process command result: " + result);

        return result;
    }

    /// <summary>
    /// Start a process
    /// </summary>
    public Process StartProcess(string exe, string args)
    {
        _logger.LogInformation("StartProcessAsync: " + exe + " " + args);
        // EnableRaisingEvents lets the caller observe Exited; each non-null stdout line is logged
        // as it arrives.
        var p = new Process()
        {
            EnableRaisingEvents = true,
            StartInfo = new ProcessStartInfo()
            {
                FileName = exe,
                Arguments = args,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false // Required
            }
        };
        p.OutputDataReceived += (s, e) =>
        {
            if (e.Data == null) return;
            _logger?.LogInformation(e.Data);
        };
        p.Start();
        p.BeginOutputReadLine();
        return p;
    }

    /// <summary>
    /// Start a process
    /// </summary>
    public Process StartVideoProcess(string command)
    {

        _logger.LogInformation("StartVideoProcess: " + command);
        // The "--" ends bash option parsing, so a command that begins with "-" is still run as the
        // command string; the streams are redirected for the caller to read.
        var p = new Process()
        {
            StartInfo =
            {
                FileName = "bash",
                ArgumentList =
                {
                    "-c",
                    "--",
                    command
                },
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false // Required

            }
        };
        p.Start();
        return p;
    }

    /// <summary>
    /// Stops a process
    /// </summary>
    public void StopProcess(string processName)
    {
        // GetProcesses returns a snapshot of all processes; names are matched with ordinal,
        // case-sensitive Equals, and every Process object is disposed afterwards, matched or not.
        var processes = Process.GetProcesses();
        var processList = from x in processes where  x.ProcessName.Equals(processName) select x;

        foreach (var process in processList)
        {
            _logger.LogInformation($"Stopping process {process}");
            process.Kill();
        }

        foreach (var process in processes)
        {
            process.Dispose();
        }
    }
    
}
