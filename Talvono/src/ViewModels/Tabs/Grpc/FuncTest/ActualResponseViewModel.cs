namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// The actual response of a test run on its own.
/// </summary>
public class ActualResponseViewModel(ViewModelBase actualResponse) : ViewModelBase
{
    public ViewModelBase ActualResponse { get; } = actualResponse;
}
