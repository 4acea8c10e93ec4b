/*
 * Code-behind for an Avalonia user control whose visual content is defined in XAML markup.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class ByteArrayNodeView : UserControl
{
    public ByteArrayNodeView()
    {
        // Builds the XAML-defined content, so child controls exist only after this call.
        InitializeComponent();
    }
}
