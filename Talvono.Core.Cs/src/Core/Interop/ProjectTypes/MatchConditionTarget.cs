/*
 * Whether a rule checks a single response or a response stream.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public enum MatchConditionTarget
{
    Response,
    ResponseStream
}
