/*
 * A test's validation rules and whether responses may be compared.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public record FuncTestValidations(bool CanCompareResponses, FuncTestValidationRule[] Rules);
