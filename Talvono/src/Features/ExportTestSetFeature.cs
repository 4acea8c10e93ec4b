using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Features;

/// <summary>
/// The text of a test set file. Its tests are stored relative to the client folder, so the folder the
/// set goes to (outDir) changes nothing in it.
/// </summary>
public class ExportTestSetFeature
{
    private readonly TestSetDataParams _testSet;

    public ExportTestSetFeature(IOs io, string outDir, TestSetDataParams testSet)
    {
        _testSet = testSet;
    }

    public string ExportToJson() => TestSetStructure.testSetJson(_testSet);
}
