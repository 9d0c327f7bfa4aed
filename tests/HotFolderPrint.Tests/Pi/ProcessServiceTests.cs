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
}
