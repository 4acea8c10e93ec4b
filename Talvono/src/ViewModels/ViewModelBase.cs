using System.Linq.Expressions;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Licensing;

namespace Talvono.ViewModels;

public abstract class ViewModelBase : ReactiveObject, IDisposable
{
    // One licence for the whole app: every view model reads the same one.
    private static readonly BehaviorSubject<LicenseViewModel> _sharedLicense = new(new LicenseViewModel(AppLicense.current()));

    private readonly CompositeDisposable _cleanup = new();
    private bool _isBusy;

    static ViewModelBase()
    {
        GlobalHub.subscribe<LicenseUpdatedMessage>(m => _sharedLicense.OnNext(new LicenseViewModel(m.NewLicense)));
    }

    /// <summary>
    /// The app's files, folders and log.
    /// </summary>
    public IOs Io => LocalOs.Instance;

    public bool IsBusy
    {
        get => _isBusy;
        set => RaiseAndSetIfChanged(ref _isBusy, value);
    }

    public virtual bool IsEnabled => true;

    /// <summary>
    /// The app's licence, shared by all view models: setting it here sets it for all of them.
    /// </summary>
    public LicenseViewModel LicenseInfo
    {
        get => _sharedLicense.Value;
        protected set => _sharedLicense.OnNext(value);
    }

    /// <summary>
    /// Each later change of <see cref="LicenseInfo"/>, on the UI thread.
    /// </summary>
    protected IObservable<LicenseViewModel> LicenseInfoChanges => _sharedLicense.Skip(1).ObserveOn(RxApp.MainThreadScheduler);

    /// <summary>
    /// Calls onChanged with this view model each time the value read by prop changes; not for the
    /// value it has now. Ends on Dispose.
    /// </summary>
    public IDisposable SubscribeTo<T>(Expression<Func<ViewModelBase, T>> prop, Action<ViewModelBase> onChanged)
    {
        var subscription = this.SubscribeToExpressionChain<ViewModelBase, T>(WithoutCast(prop.Body), skipInitial: false)
            .Select(change => change.Value)
            .DistinctUntilChanged()
            .Skip(1)
            .Subscribe(_ => onChanged(this));
        _cleanup.Add(subscription);
        return subscription;
    }

    public virtual void Dispose()
    {
        _cleanup.Dispose();
    }

    /// <summary>
    /// A command whose exceptions go to the log.
    /// </summary>
    protected ICommand CreateCommand(Action action) => Logged(ReactiveCommand.Create(action));

    /// <summary>
    /// A command whose exceptions go to the log.
    /// </summary>
    protected ICommand CreateCommand(Func<Task> action) => Logged(ReactiveCommand.CreateFromTask(action));

    protected T RaiseAndSetIfChanged<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
        => IReactiveObjectExtensions.RaiseAndSetIfChanged(this, ref field, value, propertyName);

    /// <summary>
    /// Disposes d with this view model.
    /// </summary>
    protected void MarkForCleanup(IDisposable d)
    {
        _cleanup.Add(d);
    }

    /// <summary>
    /// Runs action; an exception goes to the log.
    /// </summary>
    protected void Exec(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Io.Log.Error(e);
        }
    }

    /// <summary>
    /// Handles each message of type T published on the global hub, on the UI thread, until Dispose.
    /// </summary>
    protected void SubscribeOnUiThread<T>(Action<T> handler)
    {
        GlobalHub.subscribe<T>(m => RxApp.MainThreadScheduler.Schedule(() => Exec(() => handler(m)))).Then(MarkForCleanup);
    }

    /// <summary>
    /// The property chain with a cast of the parameter (v => ((Derived)v).Prop) read as a parameter of
    /// the derived type, which is the form ReactiveUI can follow.
    /// </summary>
    private static Expression WithoutCast(Expression e) => e switch
    {
        MemberExpression { Expression: { } inner } m => Expression.MakeMemberAccess(WithoutCast(inner), m.Member),
        UnaryExpression { NodeType: ExpressionType.Convert, Operand: ParameterExpression } cast => Expression.Parameter(cast.Type),
        _ => e,
    };

    private ICommand Logged<TParam, TResult>(ReactiveCommand<TParam, TResult> command)
    {
        command.ThrownExceptions.Subscribe(e => Io.Log.Error(e)).Then(MarkForCleanup);
        return command;
    }
}
