using System.Reflection;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Core;

/// <summary>
/// A functional test as it is run and saved: the method it calls, the request (ExportInstance, of
/// ExportType), the expected response (a message, a list of messages for a response stream, or null),
/// the rules and the status of its last run.
/// </summary>
public record FuncTestDataParams(
    FuncTestDetails Details,
    MethodInfo Method,
    Type ExportType,
    object? ExpectedResponse,
    Type ResponseType,
    FuncTestSettings Settings,
    FuncTestValidations Validations,
    FuncTestStatus Status,
    object? ExportInstance);
