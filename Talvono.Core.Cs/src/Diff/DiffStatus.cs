/*
 * Kind of diff section; Added and Removed mean one side is empty.
 */
namespace Talvono.Core.Cs.Diff;

public enum DiffStatus
{
    Same,
    Modified,
    Added,
    Removed
}
