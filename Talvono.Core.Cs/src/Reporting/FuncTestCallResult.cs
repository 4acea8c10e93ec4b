/*
 * Holds the outcome of one functional test call and derives a pass, fail or unknown status from
 * it. Status is recomputed on every read from the diffs, the error and the rule results, so
 * setting any of these later changes it.
 */
namespace Talvono.Core.Cs.Reporting;

using System;
using System.Collections.Generic;
using System.Linq;
using ReportBuilder;

public class FuncTestCallResult {
    public string ActualResponse { get; set; }

    public bool CompareActualVersusExpected { get; set; }
    public Exception Error { get; set; }
    public Diff.Diff ResponseDiff { get; set; }
    public Diff.Diff ResponseStreamDiff { get; set; }

    public string Status => CalculateResult();

    public List<(RuleExecutionStatus, string)> ValidationRuleResultsForResponse { get; set; }
    public List<(RuleExecutionStatus, string)> ValidationRuleResultsForResponseStream { get; set; }

    public List<IReportValidationRule> ValidationRulesForResponse { get; set; }
    public List<IReportValidationRule> ValidationRulesForResponseStream { get; set; }

    /// <summary>
    /// Checks run in a fixed order. With comparison on and ResponseDiff null, the result is Unknown
    /// even when Error is set. A null stream diff or a null rule list counts as no failure.
    /// </summary>
    private string CalculateResult() {
        if (CompareActualVersusExpected) {
            if (ResponseDiff == null)
                return ReportStatus.Unknown;

            if (ResponseDiff.HasDifferences)
                return ReportStatus.Failed;

            if (ResponseStreamDiff?.HasDifferences == true)
                return ReportStatus.Failed;
        }

        if (Error != null)
            return ReportStatus.Failed;

        if (ValidationRuleResultsForResponse?.Any(c => c.Item1 == RuleExecutionStatus.Fail) == true)
            return ReportStatus.Failed;

        if (ValidationRuleResultsForResponseStream?.Any(c => c.Item1 == RuleExecutionStatus.Fail) == true)
            return ReportStatus.Failed;

        return ReportStatus.Pass;
    }
}
