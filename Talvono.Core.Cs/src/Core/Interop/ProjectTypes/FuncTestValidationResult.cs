/*
 * The outcome of one validation rule, with its error when there is one.
 */
using Microsoft.FSharp.Core;

namespace Talvono.Core.Interop.ProjectTypes;

public record FuncTestValidationResult(
    FuncTestValidationRule Rule,
    FuncTestValidationStatus Status,
    FSharpOption<Exception> Error);
