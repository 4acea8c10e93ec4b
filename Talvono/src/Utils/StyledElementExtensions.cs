using Avalonia;

namespace Talvono.Utils;

public static class StyledElementExtensions
{
    /// <summary>
    /// The nearest logical ancestor of type T that satisfies the predicate. The walk goes on
    /// through a flyout's popup to the control the flyout belongs to.
    /// </summary>
    public static T? FindParent<T>(this StyledElement element, Func<T, bool> predicate) where T : StyledElement
    {
        for (var parent = element.Parent; parent is not null; parent = parent.Parent)
        {
            if (parent is T match && predicate(match))
            {
                return match;
            }
        }

        return null;
    }
}
