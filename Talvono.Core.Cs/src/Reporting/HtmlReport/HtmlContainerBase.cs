/*
 * Holds a container's child report items in an ordered list for adding and removing, and leaves
 * rendering to subclasses through Build.
 */
using System.Text;

namespace Talvono.Core.Cs.Reporting.HtmlReport;

public abstract class HtmlContainerBase: IReportItemContainer
{
    public abstract void Build();
    
    public IEnumerable<IReportItem> Items => items;
    
    public virtual void Add(params IReportItem[] items) 
        => this.items.AddRange(items);
    
    public void Remove(params IReportItem[] toRemove)
    {
        foreach (var i in toRemove)
        {
            // Only the first matching occurrence is removed, and items not in the list are
            // skipped.
            if(items.FirstOrDefault(f=>f==i) is not null)items.Remove(i);
        }
    }
    
    protected List<IReportItem> items = [];
    protected StringBuilder builder = null!;
}
