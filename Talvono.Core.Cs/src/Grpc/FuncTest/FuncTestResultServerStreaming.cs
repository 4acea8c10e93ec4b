using System.Collections;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Cs.Diff;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.Execution;

namespace Talvono.Grpc.FuncTest;

/// <summary>
/// A server-streaming functional test run: the call, the responses of its stream (a List of the
/// response type) and what was checked. ComparisonResult is Some when the test compares responses.
/// </summary>
public sealed record FuncTestResultServerStreaming(
    FuncTestDataParams TestData,
    FuncTestStatus Status,
    FuncTestValidationResult[] ValidationResult,
    FSharpOption<Diff> ComparisonResult,
    ServerStreamingCallResponse Response,
    IList ResponseStream);
