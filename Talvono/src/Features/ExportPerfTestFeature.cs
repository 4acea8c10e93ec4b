using Talvono.Core;
using Talvono.Grpc;

namespace Talvono.Features;

/// <summary>
/// The text of a performance test file. The file holds no paths, so the folder it goes to (outDir) and
/// its client's folder change nothing in it.
/// </summary>
public class ExportPerfTestFeature
{
    private readonly PerfTestDataParams _test;

    public ExportPerfTestFeature(IOs io, string outDir, PerfTestDataParams test, string clientPath)
    {
        _test = test;
    }

    public string ExportToJson() => PerfTestJson.write(_test);
}
