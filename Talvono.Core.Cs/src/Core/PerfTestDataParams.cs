using System.Reflection;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Core;

/// <summary>
/// A performance test as it is run and saved: the method it calls, the request (ExportInstance, of
/// ExportType), the load settings, and for a client-streaming method the requests each call writes.
/// </summary>
public record PerfTestDataParams(
    PerfTestDetails Details,
    MethodInfo Method,
    Type ExportType,
    Type ResponseType,
    PerfTestSettings Settings,
    PerfTestStatus Status,
    object? ExportInstance,
    List<object> RequestStream);
