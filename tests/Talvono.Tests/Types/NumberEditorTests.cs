/*
 * Checks that number fields of the request tree refuse values they cannot hold. One test types
 * into the Int32Value cell of a headless Avalonia window, first letters and then digits. The other
 * sets a byte node's editor to a value out of range directly.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Models.TreeDataGrid;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Talvono.ViewModels.Tabs;
using Talvono.ViewModels.Types;
using Talvono.ViewModels.Types.TypeEditors;
using Talvono.Views.Controls;
using Talvono.Views.Tabs;
using static Talvono.Tests.Types.TypesProtos;

namespace Talvono.Tests.Types;

public class NumberEditorTests
{
    [AvaloniaFact]
    public async Task Text_typed_into_a_number_field_of_the_tree_is_refused_and_digits_are_kept()
    {
        var editor = new TreeRequestEditorViewModel(await typesMethod("RoundtripAsync"));
        var node = Node<NumberNode>(editor.Root, "request", "Int32Value");
        var window = new Window { Width = 800, Height = 1200, Content = new TreeRequestEditorView { DataContext = editor } };
        window.Show();
        // Running the UI jobs lets the shown window build its tree cells before they are searched.
        Dispatcher.UIThread.RunJobs();
        // Picks the one cell whose template value is the Int32Value node.
        var cell = window.GetVisualDescendants().OfType<TreeDataGridTemplateCell>()
            .Single(c => c.DataContext is TemplateCell { Value: var v } && v == node);

        // Select the row, then F2 shows its edit view.
        var point = cell.TranslatePoint(new Point(20, 5), window)!.Value;
        window.MouseDown(point, MouseButton.Left);
        window.MouseUp(point, MouseButton.Left);
        window.KeyPress(Key.F2, RawInputModifiers.None, PhysicalKey.F2, null);
        Dispatcher.UIThread.RunJobs();
        var box = cell.GetVisualDescendants().OfType<Number>().Single().GetVisualDescendants().OfType<TextBox>().Single();
        box.Focus();
        box.SelectAll();
        window.KeyTextInput("abc");
        // Captured after "abc" and before the digits go in.
        var afterText = (box.Text, ((IntEditorViewModel)node.Editor).Value);
        window.KeyTextInput("42");
        // Enter commits the digits and closes the edit view.
        window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, null);
        Dispatcher.UIThread.RunJobs();
        var editing = cell.IsEditing;
        window.Close();

        // The letters left both the text and the value at 0.
        Assert.Equal(("0", 0), afterText);
        Assert.False(editing);
        Assert.Equal(42, node.GetValue());
        Assert.Equal("42", node.FormattedValue);
    }

    [Fact]
    public void A_number_that_does_not_fit_its_type_is_refused()
    {
        // A byte node holding 7; the editor below is a UInt16Editor, so 300 fits the editor but
        // not the byte.
        var node = new NumberNode("Small", typeof(byte), (byte)7, false);

        node.BeginEdit();
        ((UInt16Editor)node.Editor).Value = 300;
        node.EndEdit();

        // The refused edit leaves the node's value and text at 7.
        Assert.Equal((byte)7, node.GetValue());
        Assert.Equal("7", node.FormattedValue);
    }
}
