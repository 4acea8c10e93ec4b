using Talvono.Core;
using Talvono.Grpc;

namespace Talvono.Features;

/// <summary>
/// The text of a functional test file. The file holds no paths, so the folder it goes to (outDir) and
/// its client's folder change nothing in it.
/// </summary>
public class ExportFuncTestFeature
{
    private readonly FuncTestDataParams _test;

    public ExportFuncTestFeature(IOs io, string outDir, FuncTestDataParams test, string clientPath)
    {
        _test = test;
    }

    public string ExportToJson() => FuncTestJson.write(_test);
}
