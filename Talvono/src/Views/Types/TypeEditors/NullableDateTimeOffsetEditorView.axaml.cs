/*
 * Avalonia user control code-behind with no logic of its own; the constructor only calls
 * InitializeComponent, which loads the layout from the paired markup.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Talvono.ViewModels.Types.TypeEditors;
 
namespace Talvono.Views.Types.TypeEditors;

public partial class NullableDateTimeOffsetEditorView : UserControl
{
    public NullableDateTimeOffsetEditorView()
    {
        InitializeComponent();
    }
}
