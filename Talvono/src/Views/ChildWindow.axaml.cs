/*
 * Shows a window bound to a ChildWindowViewModel, gives that view model delegates to close and
 * activate the window, and publishes a ChildWindowClosedMessage with the view model's Content
 * through GlobalHub once the window closes.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels;
using Button = Avalonia.Controls.Button;
using StackPanel = Avalonia.Controls.StackPanel;
using TextBlock = Avalonia.Controls.TextBlock;

namespace Talvono.Views;

public partial class ChildWindow : Window
{
    public ChildWindow()
    {
        InitializeComponent();
    }

    public ChildWindow(ChildWindowViewModel vm)
    {
        DataContext = vm;
        // These delegates let the view model close or bring forward this window without
        // referencing it.
        vm.WindowClose = this.Close;
        vm.WindowActivate = this.Activate;
        InitializeComponent();
        this.Closed += OnWindowClosed;
    }

    private void OnWindowClosed(object? sender, EventArgs e)
    {
        var vm = (sender as ChildWindow)?.DataContext as ChildWindowViewModel;
        // The message carries the Content of the window's own view model.
        GlobalHub.publish(new ChildWindowClosedMessage(vm!.Content));
    }
}
