/*
 * Sets CanLoad when the file's extension equals Ext.funcTestExt exactly; Load has no body.
 */
using Talvono.Core;

namespace Talvono.Features.Session;

public class FuncTestFileLoader: IFileLoader
{
    public FuncTestFileLoader(string file)
    {
        CanLoad = Path.GetExtension(file) == Ext.funcTestExt;
    }
    public bool CanLoad { get; }
    
    public void Load()
    {
    }
}
