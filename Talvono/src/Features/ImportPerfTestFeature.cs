using System.Collections;
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;

namespace Talvono.Features;

/// <summary>
/// Reads a performance test file for the method it calls. requestList: an empty list of the method's
/// request type to receive the requests of a client-streaming test (null for other methods).
/// </summary>
public class ImportPerfTestFeature
{
    private readonly IOs _io;
    private readonly string _testFile;
    private readonly MethodInfo _method;
    private readonly object? _requestList;

    public ImportPerfTestFeature(IOs io, string testFile, MethodInfo method, object? requestList)
    {
        _io = io;
        _testFile = testFile;
        _method = method;
        _requestList = requestList;
    }

    /// <summary>
    /// MethodParams: the arguments of the call; RequestStream: the requests to write, in requestList
    /// when one was given (null for a method that writes none).
    /// </summary>
    public sealed record PerfTestImportResult(
        object[] MethodParams,
        object? RequestStream,
        PerfTestDataParams TestData,
        string MethodName);

    /// <summary>
    /// A file that cannot be read is logged and gives a new draft named after it, without arguments.
    /// </summary>
    public PerfTestImportResult Import()
    {
        try
        {
            var (test, args) = PerfTestJson.read(_io.File.ReadAllText(_testFile), _method);
            var requests = args.RequestStream?.Value;
            if (requests is not null && _requestList is IList into)
            {
                foreach (var request in (IEnumerable)requests) into.Add(request);
                requests = into;
            }

            return new PerfTestImportResult(args.MethodParameters, requests, test, _method.Name);
        }
        catch (Exception e)
        {
            _io.Log.Error($"The test {_testFile} cannot be read: {e.Message}");
            var draft = PerfTestJson.draft(_method,
                new PerfTestDetails(Path.GetFileNameWithoutExtension(_testFile), ""));
            return new PerfTestImportResult([], null, draft, _method.Name);
        }
    }
}
