/*
 * Sets CanLoad when the file's extension equals Ext.testSetExt exactly, case-sensitively; Load has
 * no body.
 */
using Talvono.Core;

namespace Talvono.Features.Session;

public class TestSetFileLoader: IFileLoader
{
    public TestSetFileLoader(string file)
    {
        CanLoad = Path.GetExtension(file) == Ext.testSetExt;
    }
    
    public bool CanLoad { get; }
    
    public void Load()
    {
    }
}
