/*
 * Runs test sets of echo tests against a TestServer that each test instance starts and disposes.
 * Each fact writes .ft files into a fresh client folder, builds a set file and turns it into run
 * arguments with TestSetData.args. It then runs CallTestSetFeature, usually both sequentially and
 * in parallel. The checks cover the results, the running queue that each test's start and end
 * callbacks fill, and the HTML report written beside the set.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using Talvono.Core;
using Talvono.Core.Cs.Reporting.PdfReport;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Messages;
using Talvono.Stubs.GrpcTest;
using Talvono.Tests.Shell;
using static Talvono.Tests.FuncTests.FuncTestData;
using static Talvono.Tests.TestSets.TestSetData;

namespace Talvono.Tests.TestSets;

public class TestSetRunTests : IAsyncDisposable
{
    /// <summary>
    /// Every run sends its calls to this server, through _config.
    /// </summary>
    private readonly TestServer _server = TestServer.Start(0);
    private readonly string _clientPath = TempAppData.NewFolder("testsets");
    private readonly ClientConfig _config;

    /// <summary>
    /// _config is built here because a field initializer cannot read the instance field _server.
    /// </summary>
    public TestSetRunTests() => _config = new ClientConfig { Url = _server.Url };

    public ValueTask DisposeAsync() => _server.DisposeAsync();

    [Fact]
    public async Task A_set_gives_each_test_s_result_in_order_sequentially_and_in_parallel_skips_an_inactive_test_and_writes_its_report()
    {
        // This test passes, because the server echoes "hi" back.
        var ok = await writeTest(_clientPath, "says hi", "EchoAsync", """{"text":"hi"}""", rule("$.Response.Text", "hi"));
        // Same request, but the rule expects "bye", so this test fails.
        var bad = await writeTest(_clientPath, "says bye", "EchoAsync", """{"text":"hi"}""", rule("$.Response.Text", "bye"));
        // This test has no rules; it is switched off in the set below and must never run.
        var off = await writeTest(_clientPath, "switched off", "EchoAsync", """{"text":"hi"}""");
        // The rule targets the response stream, so it is checked against each of the two streamed
        // items.
        var stream = await writeTest(_clientPath, "streams", "ServerStream", """{"text":"s","count":2}""",
            rule("$.ResponseStream[*].Text", "s", target: MatchConditionTarget.ResponseStream));
        var root = TestSetStructure.getTestSetPath(_clientPath);
        var shown = new TaskCompletionSource<ShowTestSetMessage>();
        // The subscription is made before Add so the message cannot be missed, and `using` drops
        // it when the test ends.
        using var _ = GlobalHub.subscribe<ShowTestSetMessage>(m => shown.TrySetResult(m));
        await new AddTestSetFeature(LocalOs.Instance, client(_clientPath), "smoke", root,
            [new(ok), new(bad), new(off), new(stream)], "the smoke set").Add();
        // Add gives no path; the set file arrives only in ShowTestSetMessage, and the timeout
        // fails the test instead of letting it hang.
        var file = (await shown.Task.WaitAsync(TimeSpan.FromSeconds(10))).FullPath;
        var set = TestSetStructure.readTestSet(LocalOs.Instance, file, _clientPath).ResultValue;
        // The set is rewritten so that only "switched off" is inactive.
        File.WriteAllText(file, TestSetStructure.testSetJson(set with
        {
            Files = set.Files.Select(f => f with { IsActive = f.File != off }).ToArray()
        }));

        // The same set file is run in both modes, and both must give the same results.
        foreach (var sequentially in new[] { true, false })
        {
            var running = new ConcurrentQueue<string>();
            var run = new CallTestSetFeature(LocalOs.Instance, await args(file, _clientPath, running), sequentially, _config,
                CancellationToken.None) { TestSetFile = file };
            var results = await run.Run();

            // Results keep the set's order even in parallel, and the inactive test is absent.
            Assert.Equal(["says hi", "says bye", "streams"], results.Select(r => r.TestArg.Name));
            Assert.Equal([FuncTestStatus.Passed, FuncTestStatus.Failed, FuncTestStatus.Passed], results.Select(r => r.Status));
            Assert.Equal([true, true, false], results.Select(r => r.IsUnary));
            Assert.True(results[2].IsServerStreaming);
            Assert.Equal(2, results[2].ServerStreaming!.ResponseStream.Count);
            // Six entries come from three active tests, each reporting its start and its end.
            Assert.Equal(6, running.Count);
            Assert.DoesNotContain(running, r => r.StartsWith("switched off"));
            // Only a sequential run guarantees that the first test ends before the second one
            // starts.
            if (sequentially) Assert.Equal(["says hi:True", "says hi:False", "says bye:True"], running.Take(3));
            // The report is written in the set's own folder.
            Assert.Equal(root, Path.GetDirectoryName(run.ReportFile));
            Assert.EndsWith(Ext.reportExt, run.ReportFile);
            var report = File.ReadAllText(run.ReportFile!);
            // The report counts the inactive test as Unknown, which gives 2 + 1 + 1 = 4 tests.
            Assert.Contains("Test Report : Pass: 2,Failed: 1,Unknown: 1", report);
            Assert.Contains("$.Response.Text is not bye", report);
        }
    }

    [Fact]
    public async Task Stopping_a_run_ends_it_at_once_and_leaves_out_the_tests_it_broke_off_or_never_started()
    {
        await writeTest(_clientPath, "a quick one", "EchoAsync", """{"text":"hi"}""");
        // A 20 s server delay is well past the 10 s bound checked below, so only cancellation can
        // end the run in time.
        await writeTest(_clientPath, "slow", "EchoAsync", """{"text":"hi","delayMs":20000}""");
        await writeTest(_clientPath, "slower", "EchoAsync", """{"text":"hi","delayMs":20000}""");
        // This set file sits directly in the client folder, and every test the client has goes
        // into it as active.
        var file = Path.Combine(_clientPath, "stop" + Ext.testSetExt);
        File.WriteAllText(file, TestSetStructure.testSetJson(new TestSetDataParams(new TestSetDetails("stop", "", true),
            _clientPath, FuncTestStructure.getFuncTests(LocalOs.Instance, _clientPath)
                .Select(t => new TestSetFileParam(t.TestFile, true)).ToArray())));

        foreach (var sequentially in new[] { true, false })
        {
            using var stop = new CancellationTokenSource();
            var running = new ConcurrentQueue<string>();
            var watch = Stopwatch.StartNew();
            var run = new CallTestSetFeature(LocalOs.Instance, await args(file, _clientPath, running), sequentially, _config,
                stop.Token) { TestSetFile = file };
            var runs = run.Run();
            // Polls up to 500 × 20 ms = 10 s for "slow" to report its start.
            for (var i = 0; i < 500 && !running.Contains("slow:True"); i++) await Task.Delay(20);
            // A short pause so the slow call is in flight when the cancellation is requested.
            await Task.Delay(200);
            await stop.CancelAsync();
            var names = (await runs).Select(r => r.TestArg.Name).ToArray();

            // Finishing in under 10 s shows the 20 s calls were broken off rather than waited out.
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), $"the run took {watch.Elapsed}");
            Assert.DoesNotContain(names, n => n.StartsWith("slow"));
            // Sequentially, only the test finished before the cancellation appears in the results.
            if (sequentially) Assert.Equal(["a quick one"], names);
            // In parallel "slower" had started as well; sequentially it never started.
            Assert.Equal(!sequentially, running.Contains("slower:True"));
            // A test that never finished still appears in the report, with "---" and Unknown.
            Assert.Contains("<td>\nslower</td>\n<td>\n---</td>\n<td>\nUnknown</td>", File.ReadAllText(run.ReportFile!));
        }
    }

    [Fact]
    public async Task The_report_holds_each_test_s_name_status_and_rules_reads_the_same_when_generated_twice_and_prints_to_a_pdf()
    {
        // The second rule is inactive, so this test shows 0 failed rules even though the rule is
        // never met.
        await writeTest(_clientPath, "says hi", "EchoAsync", """{"text":"hi"}""",
            rule("$.Response.Text", "hi"), rule("$.Response.Number", "7", active: false));
        await writeTest(_clientPath, "says bye", "EchoAsync", """{"text":"hi"}""", rule("$.Response.Text", "bye"));
        var file = Path.Combine(TestSetStructure.getTestSetPath(_clientPath), "words" + Ext.testSetExt);
        var details = new TestSetDetails("words", "a set of two", false);
        var tests = FuncTestStructure.getFuncTests(LocalOs.Instance, _clientPath).Select(t => new TestSetFileParam(t.TestFile, true));
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        File.WriteAllText(file, TestSetStructure.testSetJson(new TestSetDataParams(details, _clientPath, tests.ToArray())));
        var args = await TestSetData.args(file, _clientPath);
        // The set runs in parallel (false), without cancellation.
        var results = await new CallTestSetFeature(LocalOs.Instance, args, false, _config, CancellationToken.None).Run();

        var report = new TestSetReportFeature(LocalOs.Instance, file, details, _config, args, results);
        var html = report.Generate();
        var caseReport = FuncTestReportAdapter.TestCaseReport(results[0], _config);

        // Generating twice gives the same HTML, so the output is stable from one run to the next.
        Assert.Equal(html, report.Generate());
        Assert.Equal(caseReport.Generate(), caseReport.Generate());
        Assert.Contains("<td>\nsays hi</td>", html);
        Assert.Contains("<td>\nsays bye</td>", html);
        Assert.Contains("Name : says hi", html);
        Assert.Contains("<td>\nPass</td>", html);
        Assert.Contains("<td>\nFailed</td>", html);
        // Splitting on the text and subtracting one counts its occurrences: here, exactly one test
        // with 0 failed rules and one with 1.
        Assert.Equal(1, html.Split("Rule Execution Status (0 failed)").Length - 1);
        Assert.Equal(1, html.Split("Rule Execution Status (1 failed)").Length - 1);

        var pdf = Path.Combine(_clientPath, "words.pdf");
        HtmlToPdf.Convert(html, pdf);

        // The file starts with the four bytes of the PDF signature.
        Assert.Equal("%PDF"u8.ToArray(), File.ReadAllBytes(pdf)[..4]);
        // The external pdftotext tool writes the PDF's text to standard output, so it must be
        // installed where the tests run.
        var text = Process.Start(new ProcessStartInfo("pdftotext", [pdf, "-"]) { RedirectStandardOutput = true })!
            .StandardOutput.ReadToEnd();
        Assert.Contains("says hi", text);
        Assert.Contains("says bye", text);
        Assert.Contains("a set of two", text);
        Assert.Equal("/usr/bin/chromium", AppSettings.get(LocalOs.Instance, AppSettings.chromiumPathKey));
    }
}
