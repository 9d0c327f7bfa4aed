using System.Diagnostics;
using IXVONO.Pi.Camera;
using IXVONO.Pi.Camera.Models;
using IXVONO.Pi.Networking;
using IXVONO.Pi.Processing;
using Microsoft.Extensions.Logging.Abstractions;

namespace HotFolderPrint.Tests.Pi;

public class ProcessServiceTests
{
    [Fact]
    public void Command_with_quotes_reaches_bash_as_written()
    {
        var service = new ProcessService(NullLogger<IProcessService>.Instance);

        var result = service.ProcessCommand("printf 'Static hostname: box\\n' | egrep -i \"Static hostname\" | awk '{print $NF}'", "/bin/bash", false);

        Assert.Equal("box", result.Trim());
    }

    [Fact]
    public void Nmcli_names_with_colons_keep_their_fields()
    {
        var commands = new FakeProcessService(command => command switch
        {
            "sudo ls /sys/class/net" => "eth0\nwlan0\nwlan1\n",
            "sudo ethtool -i wlan0" => "driver: brcmfmac\n",
            "sudo ethtool -i wlan1" => "driver: rtl8192cu\n",
            "sudo nmcli -t connection" => "Cafe\\: Guest:5f0c2d1e-0000-4000-8000-000000000001:802-11-wireless:\nWired:9a1b-0002:802-3-ethernet:eth0\n",
            _ when command.StartsWith("sudo nmcli -t -f \"SSID, SIGNAL\"") => "Cafe\\: Guest:70\nHome:55\n",
            _ when command.StartsWith("sudo nmcli device wifi connect") => "Error: Connection activation failed.",
            _ => ""
        });
        var network = new NetworkServiceLinux(commands, NullLogger<INetworkService>.Instance);
        network.Initialize("brcmfmac", false);

        Assert.Equal(new Dictionary<string, string> { ["Cafe: Guest"] = "70", ["Home"] = "55" }, network.GetWifiList(null));

        network.DeleteWirelessConnections();
        Assert.Equal(NetworkStatus.Unknown, network.ConnectWifi("Home", "secret"));
        Assert.Equal(2, commands.Commands.Count(c => c == "sudo nmcli connection delete '5f0c2d1e-0000-4000-8000-000000000001'"));
        Assert.DoesNotContain(commands.Commands, c => c.StartsWith("sudo nmcli connection delete") && !c.Contains("5f0c2d1e"));
    }

    [Fact]
    public void Camera_settings_start_from_their_own_default_values()
    {
        Assert.Equal("--brightness 0.3", new PercentRangeModel("brightness", 0, 1, 0.3).Command);

        var settings = new PreviewVideoCaptureSettings();
        settings.Crop.Width = 320;
        Assert.Equal("crop=320:480:0:0", settings.CropCommand);
        Assert.Equal("", new PreviewVideoCaptureSettings().CropCommand);
    }

    [Fact]
    public async Task Capture_that_ends_without_an_image_fails_and_frees_the_camera()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var still = Path.Combine(dir, "libcamera-still");
        File.WriteAllText(still, "#!/bin/sh\nread line\nexit 1\n");
        File.SetUnixFileMode(still, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        var path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
        try
        {
            var commands = new FakeProcessService(_ => "0");
            using var camera = new LibCameraControllerLinux(commands, NullLogger<LibCameraControllerLinux>.Instance);
            camera.PrepairCaptureImage();
            camera.CaptureImage();

            var error = await Assert.ThrowsAsync<Exception>(() => Task.Run(camera.GetCaptureImage).WaitAsync(TimeSpan.FromSeconds(10)));
            Assert.Contains(LibCameraControllerLinux.ImageCaptureFile, error.Message);

            camera.StartVideoStream(new Uri("http://127.0.0.1:8081/"));
            Assert.Single(commands.VideoCommands);
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
            Directory.Delete(dir, true);
        }
    }

    private sealed class FakeProcessService(Func<string, string> output) : IProcessService
    {
        public List<string> Commands { get; } = [];
        public List<string> VideoCommands { get; } = [];

        public string ProcessCommand(string command, string exeFile = "/bin/bash", bool log = true)
        {
            Commands.Add(command);
            return output(command);
        }

        public Process StartProcess(string exe, string args) => throw new NotSupportedException();

        public void StopProcess(string processName) { }

        public Process StartVideoProcess(string command)
        {
            VideoCommands.Add(command);
            return null!;
        }
    }
}
