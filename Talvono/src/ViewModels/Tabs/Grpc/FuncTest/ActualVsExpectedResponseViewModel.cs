namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// The actual response of a test run beside the expected one.
/// </summary>
public class ActualVsExpectedResponseViewModel(ViewModelBase actual, ViewModelBase expected) : ViewModelBase
{
    public ViewModelBase Actual { get; } = actual;

    public ViewModelBase Expected { get; } = expected;
}
