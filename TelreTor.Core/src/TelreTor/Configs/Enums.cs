namespace TelreTor.Configs
{
    /// <summary>
    /// Counter mode pairs with CounterMode to pick the count direction; None applies when not
    /// counting.
    /// </summary>
    public enum TimerMode
    {
        Normal = 0,
        Counter = 1,
    }
    public enum CounterMode
    {
        None = 0,
        CountDown = 1,
        CountUp = 2,
    }

    /// <summary>
    /// Selection mode in Designer window to create the new question is:<br/>
    ///     Dialog: Descision window<br/>
    ///     ComboBox: Drop down to choose the multiple question
    /// </summary>
    public enum QuestionTypeSelectionMode : byte
    {
        Dialog = 0,
        ComboBox = 1,
    }


    /// <summary>
    /// Byte-backed, so the stored value is the small number shown, not the name.
    /// </summary>
    public enum ScoreRuleMode : byte
    {
        Standard = 0,
        ChoiceValues = 1,
    }    
}
