/*
 * How a rule's value is matched: equal to its argument, or present.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public enum MatchCondition
{
    IsEqualTo,
    Exists
}
