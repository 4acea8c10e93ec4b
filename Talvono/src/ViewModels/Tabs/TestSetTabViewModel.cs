using Talvono.ViewModels.Tabs.Grpc.TestSet;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The tab of a test set file, where its tests are edited and run. The set is saved when the tab
/// closes.
/// </summary>
public sealed class TestSetTabViewModel : TabViewModelBase
{
    public TestSetTabViewModel(GrpcTestSetHostViewModel content)
    {
        Content = content;
        Title = Path.GetFileNameWithoutExtension(content.FilePath);
        SubTitle = content.FilePath;
        Id = content.FilePath;
        Content.SubscribeTo(x => x.IsBusy, vm => IsBusy = vm.IsBusy);
        Content.SubscribeTo(x => ((GrpcTestSetHostViewModel)x).IsBusyMessage, _ => this.RaisePropertyChanged(nameof(BusyText)));
        Exec(Content.Init);
    }

    public GrpcTestSetHostViewModel Content { get; }

    public string BusyText => Content.IsBusyMessage;

    public override string Title { get; }

    public override string SubTitle { get; }

    /// <summary>
    /// The test set file: one tab per set.
    /// </summary>
    public override string Id { get; }

    public override void Dispose()
    {
        // A set deleted while its tab was open stays deleted.
        if (Content.IsLoaded && Io.File.Exists(Content.FilePath))
        {
            Exec(() => Io.File.WriteAllText(Content.FilePath, Content.GetRequestContent()));
        }

        Content.Dispose();
        base.Dispose();
    }
}
