namespace TelreTor
{
    /// <summary>
    /// Command texts of the command bar; CommandBarWindow finds each command by its CommandText.
    /// </summary>
    public static class CommandConsts
    {
        public const string PlayPause = "PlayPause";
        public const string Receiver = "Receiver";
        public const string Graph = "Graph";
        public const string WaitList = "WaitList";
        public const string Statistic = "Statistic";
        public const string Report = "Report";
        public const string Contest = "Contest";
        public const string Info = "Info";
    }

    /// <summary>
    /// Dialog flags shared by the windows: HasDialog is set while a dialog is open over the slide
    /// show, so the command bar and the handset buttons ignore commands; ConfirmResetAnswer asks
    /// before answers are reset until the user turns it off.
    /// </summary>
    public static class TelreTorDialogOptions
    {
        public static bool HasDialog = false;
        public static bool ConfirmResetAnswer = true;
    }

    /// <summary>
    /// Question counts of the design options (QADesignOptions.MaxQuestions): a 2D design study
    /// pairs an X slide with a Y slide.
    /// </summary>
    public static class QATypeEnum
    {
        public const int DesignStudy = 2;
    }

    /// <summary>
    /// Item types of a question slide as the short QuestionSlideItem.ItemType holds them (see
    /// QuestionItemType).
    /// </summary>
    public static class QAItemType
    {
        public const short ChoiceList = 0;
        public const short Question = 1;
        public const short Answer = 2;
    }
}
