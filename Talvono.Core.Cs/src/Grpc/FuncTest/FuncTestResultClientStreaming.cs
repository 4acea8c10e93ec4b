using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Cs.Diff;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.Execution;

namespace Talvono.Grpc.FuncTest;

/// <summary>
/// A client-streaming functional test run: the call (its response or error) and what was checked.
/// ComparisonResult is Some when the test compares responses.
/// </summary>
public sealed record FuncTestResultClientStreaming(
    FuncTestDataParams TestData,
    FuncTestStatus Status,
    FuncTestValidationResult[] ValidationResult,
    FSharpOption<Diff> ComparisonResult,
    ClientStreamingCallResponse Response);
