using System.Reflection;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;
using Talvono.Grpc.Dynamic;

namespace Talvono.Features;

/// <summary>
/// Reads a functional test file for the method it calls.
/// </summary>
public class ImportFuncTestFeature
{
    private readonly IOs _io;
    private readonly string _testFile;
    private readonly MethodInfo _method;

    public ImportFuncTestFeature(IOs io, string testFile, MethodInfo method)
    {
        _io = io;
        _testFile = testFile;
        _method = method;
    }

    /// <summary>
    /// MethodParams: the arguments of the call; RequestStream: the requests to write (null for a method
    /// that writes none); ExpectedResponse: null when the test has none.
    /// </summary>
    public sealed record FuncTestImportResult(
        object[] MethodParams,
        object? RequestStream,
        object? ExpectedResponse,
        FuncTestDataParams TestData,
        string MethodName);

    /// <summary>
    /// A file that cannot be read is logged and gives a new draft named after it, without arguments.
    /// </summary>
    public FuncTestImportResult Import()
    {
        try
        {
            var (test, args) = new FuncTestJsonReader(_io.File.ReadAllText(_testFile), _method).Read();
            return new FuncTestImportResult(args.MethodParameters, args.RequestStream?.Value, test.ExpectedResponse, test,
                _method.Name);
        }
        catch (Exception e)
        {
            _io.Log.Error($"The test {_testFile} cannot be read: {e.Message}");
            var draft = new FuncTestDataParams(new FuncTestDetails(Path.GetFileNameWithoutExtension(_testFile), ""),
                _method, typeof(FuncTestJsonReader.TestInputArgs), null,
                DynamicTypes.emitResponseClassForMethod(_method, false).ResultValue, new FuncTestSettings(""),
                new FuncTestValidations(false, []), FuncTestStatus.Draft, null);
            return new FuncTestImportResult([], null, null, draft, _method.Name);
        }
    }
}
