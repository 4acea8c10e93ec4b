/*
 * Helpers that copy diff and rule results into report sections, format durations and make report
 * file names.
 */
namespace Talvono.Core.Cs.Reporting.ReportBuilder;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Diff;

public static class ReportUtils {
    /// <summary>
    /// A null diff is a no-op. Each diff section that is not Same becomes a pair, with TextA as
    /// expected and TextB as actual.
    /// </summary>
    public static void UpdateComparisonSection(ComparisonSection section, Diff diff) {
        if (diff == null)
            return;

        foreach (var diffSection in diff.Sections)
            if (diffSection.Status != DiffStatus.Same)
                section.ExpectedActualPairs.Add(new ComparisonSection.Pair {
                    Expected = diffSection.TextA,
                    Actual = diffSection.TextB
                });
    }

    public static void UpdateResponseRulesSection(RuleSection responseRulesSection,
        List<(RuleExecutionStatus, string)> validationResults, List<IReportValidationRule> validationRules) {
        // Null or empty results leave the section untouched.
        if (validationResults?.Any() == true) {
            // Zip pairs results and rules by position and stops at the shorter list. Ignored
            // results set only IsIgnored, and any status other than Pass counts as failed.
            foreach (var ((status, target), rule) in validationResults.Zip(validationRules))
                if (status == RuleExecutionStatus.Ignored)
                    responseRulesSection.RuleResults.Add(new RuleSection.RuleResult {
                        IsIgnored = true,
                        Target = target,
                        Rule = rule
                    });
                else
                    responseRulesSection.RuleResults.Add(new RuleSection.RuleResult {
                        IsPass = status == RuleExecutionStatus.Pass,
                        Target = target,
                        Rule = rule
                    });
        }
    }

    public static string PrintTimeSpan(TimeSpan elapsed) {
        // Thresholds are strict: 90 s gives "1.5 min", exactly 60 s gives "60 sec", 0.5 s gives
        // "500 ms" and zero gives "---".
        if (elapsed.TotalMinutes > 1)
            return $"{elapsed.TotalMinutes:0.###} min";

        if (elapsed.TotalSeconds > 1)
            return $"{elapsed.TotalSeconds:0.###} sec";

        if (elapsed.TotalMilliseconds == 0)
            return "---";

        return $"{elapsed.TotalMilliseconds:0.###} ms";
    }

    public static string GetHtmlReportFileName(string testName) {
        // Appends the local time to hundredths of a second, then replaces every character that is
        // invalid in a file name, including any in testName, with an underscore.
        return MakeValidFileName(testName + "-" + DateTime.Now.ToString("yyyy-MM-dd_HHmmssff") + "_report.html");
    }

    public static string MakeValidFileName(string name) {
        var sb = new StringBuilder();
        var invalids = System.IO.Path.GetInvalidFileNameChars();
        foreach (var c in name)
            if (!invalids.Contains(c))
                sb.Append(c);
            else
                sb.Append("_");

        return sb.ToString();
    }
}
