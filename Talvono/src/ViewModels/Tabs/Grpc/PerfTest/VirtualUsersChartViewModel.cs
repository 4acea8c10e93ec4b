/*
 * Draws one metric of a performance run against the number of virtual users. A subclass picks the
 * metric through GetValueFunc. Start clears the points and subscribes to AllMetrics reports on a
 * run's hub, and each report adds one point to the line series. Points are added and cleared under
 * the lock that all charts share, which the chart control also gets through Sync. Stop drops the
 * subscription but keeps the points, so the last run stays drawn.
 */
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Drawing;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.Painting.Effects;
using LiveChartsCore.SkiaSharpView.VisualElements;
using LiveChartsCore.Themes;
using SkiaSharp;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.PerfMetrics;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

/// <summary>
/// A chart of one value of the reports (GetValueFunc) against the virtual users of each report.
/// </summary>
public abstract class VirtualUsersChartViewModel : ViewModelBase
{
    private readonly ObservableCollection<ObservablePoint> _points = [];
    private IDisposable? _perfSubscription;

    /// <summary>
    /// colorIndex: the series' colour in the chart palette.
    /// </summary>
    protected VirtualUsersChartViewModel(string chartTitle, string seriesName, string yAxisName, int colorIndex)
    {
        var palette = ColorPalletes.FluentDesign;
        // The modulo wraps the index round the palette: with 7 colours, index 9 picks colour 2.
        var color = palette[colorIndex % palette.Length];
        Title = new LabelVisual
        {
            Text = chartTitle,
            TextSize = 18,
            Padding = new Padding(8),
            Paint = new SolidColorPaint(SKColors.SlateGray)
        };
        // The line and markers use the colour at alpha 100 and the fill uses it at alpha 50, so
        // the area under the line is lighter.
        Series =
        [
            new LineSeries<ObservablePoint>
            {
                // The series reads _points directly, so adding to the collection redraws the line
                // without replacing the series.
                Values = _points,
                Name = seriesName,
                GeometrySize = 5,
                Stroke = new SolidColorPaint(new SKColor(color.R, color.G, color.B, 100)),
                GeometryStroke = new SolidColorPaint(new SKColor(color.R, color.G, color.B, 100)),
                Fill = new SolidColorPaint(new SKColor(color.R, color.G, color.B, 50))
            }
        ];
        XAxes = [NewAxis("Virtual Users")];
        YAxes = [NewAxis(yAxisName)];
    }

    public LabelVisual Title { get; }

    public ObservableCollection<ISeries> Series { get; }

    public Axis[] XAxes { get; }

    public Axis[] YAxes { get; }

    public object Sync => UnaryChartViewModel.Sync;

    public SolidColorPaint LegendTextPaint { get; } = new() { Color = SKColors.LightSlateGray };

    public SolidColorPaint LegendBackgroundPaint { get; } = new(SKColors.Transparent);

    protected abstract Func<AllMetrics, double> GetValueFunc { get; }

    /// <summary>
    /// Clears the chart and follows the reports published on hub.
    /// </summary>
    public void Start(IHub hub)
    {
        // Calling Stop first ensures a second Start never leaves an earlier hub's subscription
        // adding points here.
        Stop();
        lock (Sync)
        {
            _points.Clear();
        }

        _perfSubscription = hub.Subscribe<AllMetrics>(OnPerfResultsReceived);
    }

    public void Stop()
    {
        _perfSubscription?.Dispose();
        _perfSubscription = null;
    }

    public override void Dispose()
    {
        Stop();
        base.Dispose();
    }

    private void OnPerfResultsReceived(AllMetrics mc)
    {
        lock (Sync)
        {
            // Each report becomes one point, with x the report's virtual users and y the
            // subclass's value. Reports with the same user count give points at the same x.
            _points.Add(new ObservablePoint(mc.VirtualUsers.Value, GetValueFunc(mc)));
        }
    }

    /// <summary>
    /// MinLimit 0 keeps both axes starting at zero whatever the values.
    /// </summary>
    private static Axis NewAxis(string name) => new()
    {
        MinLimit = 0,
        Name = name,
        NamePaint = new SolidColorPaint(SKColors.SlateGray),
        NameTextSize = 16,
        TextSize = 14,
        LabelsPaint = new SolidColorPaint(SKColors.SlateGray),
        SeparatorsPaint = new SolidColorPaint(SKColors.DimGray)
        {
            StrokeThickness = 0.5f,
            PathEffect = new DashEffect([3, 3])
        }
    };
}
