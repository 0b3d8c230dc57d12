namespace TelreTor.Models
{
    /// <summary>
    /// Column positions of the report sheets: the respondent columns (No., ID, Name, Score) start
    /// at REPORT_PERSON; the question columns start at REPORT_CONTENT on the multiple-choice sheet
    /// (after Score) and at REPORT_CONTENT2 on the sheets without a Score column; REPORT_APPEND is
    /// the first count column of the priority-mode summary.
    /// </summary>
    public enum ReportPosition
    {
        REPORT_PERSON = 0,
        REPORT_APPEND = 2,
        REPORT_CONTENT2 = 3,
        REPORT_CONTENT = 4,
    }

    /// <summary>
    /// How the 2D statistics compare the X and Y questions of a group. The number is handed to
    /// Report2DModel.Setup as the question type it reports, so the simple 2D table takes the
    /// priority mode's question type.
    /// </summary>
    public enum StatisticCompareModes : short
    {
        Simple2DTableMode = (short)QuestionType.PiorityMode,
    }
}
