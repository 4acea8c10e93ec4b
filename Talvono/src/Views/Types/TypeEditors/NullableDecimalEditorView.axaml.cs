/*
 * Avalonia user control code-behind; all behaviour comes from its markup, which the constructor
 * loads by calling InitializeComponent before the control is used.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Talvono.ViewModels.Types.TypeEditors;
 
namespace Talvono.Views.Types.TypeEditors;

public partial class NullableDecimalEditorView : UserControl
{
    public NullableDecimalEditorView()
    {
        InitializeComponent();
    }
}
