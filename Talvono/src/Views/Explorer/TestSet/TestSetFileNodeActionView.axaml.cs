/*
 * Avalonia user control that builds its content from the paired markup when constructed.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Layout;

namespace Talvono.Views.Explorer.TestSet;

public partial class TestSetFileNodeActionView : UserControl
{
    public TestSetFileNodeActionView()
    {
        // Creates the markup-defined child controls, so it must run before they are used.
        InitializeComponent();
    }
}
