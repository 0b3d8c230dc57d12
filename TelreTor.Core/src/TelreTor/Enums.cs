namespace TelreTor
{
    /// <summary>
    /// Underlying type is short, so values must stay within the range of a 16-bit signed integer.
    /// </summary>
    public enum PioritySubType : short
    {
        X = 1,
        Y = 2,
    }
    public enum ModuleType
    {
        /// <summary>
        /// None is -1 so that the default value 0 stays a real module, Config.
        /// </summary>
        None = -1,
        Config = 0,
        Timer = 1,
        PowerPoint = 2,
        Windows = 3,
        DeviceAndLocalServer = 4,
        DetectedDevices = 5,
        DevicesFound = 6,
        CheckMalFunctions = 7,
        DeviceIsMalFunctions = 8,
        DeviceIsWork = 9,
        RegisterToRoomServer = 10,
        RegisterSuccess = 11,
        RegisterFailed = 12,
        QAProject = 13,
        DataBroker = 14,
        Finished = 15,
        DesignerWindow = 16,
        ReceiverWindow = 17,
        ControlBarWindow = 18,
        GraphWindow = 19,
    }
    public enum WindowType
    {
        /// <summary>
        /// None is 0, so an unassigned WindowType reads as no window.
        /// </summary>
        None = 0,
        Test1 = 1,
        Test2 = 2,
        Test3 = 3,
        Designer = 4,
        CommandBar = 5,
        Receiver = 6,
        WaitingList = 7,
        TimeCounter = 8,
        Contest = 9,
        Graph = 10,
        Report =  11,
        Statistic = 12,
        Options = 13,
        RoomServer = 14,
        PiorityController = 15,
        LogView = 16,
        DeviceMonitor = 17,
        StartLocalRoomServer = 18,
        StopLocalRoomServer = 19,
        ShowLocalRoomServerInfo = 20,
        ClearRegistersAndAnswers = 21,
        ClearAnswers = 22,
        RescanDevices = 23,
        ResetConfig = 24,
        About = 25,
        License = 26,
        Help = 27,
        Teams = 28,
        Exit = 29,
        /// <summary>
        /// The answer monitors the data broker binds to the running mode are the results windows;
        /// the add-in and scratchpad windows are ones a designer hides while its dialogs are open.
        /// </summary>
        AnswerMonitor = Graph,
        AnswerMonitor2 = Report,
        AMOnly = Statistic,
        AddIn1 = 33,
        Scratchpad = 34,
    }
    /// <summary>
    /// Module ids of the QA mode plug-ins; the id is also the question type of the slides the
    /// plug-in designs.
    /// </summary>
    public enum QAAModuleType : short
    {
        Standard = 1,
    }

    /// <summary>
    /// Question types stored with each question; the numbers are the module ids of the plug-ins
    /// (see QAAModuleType), so QAService.GetManager finds the plug-in of a slide.
    /// </summary>
    public enum QuestionType : short
    {
        Single = 1,
        PiorityMode = 3,
    }

    /// <summary>
    /// Item types of a question slide, with the numbers stored in QuestionItem.ItemType (see
    /// QuestionItemType), read through a short cast.
    /// </summary>
    public enum QADetailType : short
    {
        Choice = 0,
        Question = 1,
        Answer = 2,
    }

    /// <summary>
    /// Question sub type of a slide that is not one axis of a 2D pair (see PioritySubType).
    /// </summary>
    public enum QASubType : short
    {
        Option = 0,
    }

    /// <summary>
    /// The question type whose slides carry statistic parameters: the open ended mode.
    /// </summary>
    public enum ModeType : short
    {
        Statistic = 2,
    }

    /// <summary>
    /// Timer types of a question as stored in Question.TimerType. ByEachQuestion is TimerType.Normal:
    /// the time measured while the question played is kept in Question.QuestionTime.
    /// </summary>
    public enum QuestionTimerType : byte
    {
        ByEachQuestion = 0,
    }

    public enum DesignerView
    {
        Design = 0,
        Review = 1,
    }

    /// <summary>
    /// Stored as a byte; CountDown and CountUp keep the same numbers as CounterMode in
    /// TelreTor.Configs.
    /// </summary>
    public enum TimerType : byte
    {
        Normal = 0,
        CountDown = 1,
        CountUp = 2,
    }

    public enum QuestionItemType : byte
    {
        Choice = 0,
        Question = 1,
        Answer = 2,
    }

    /// <summary>
    /// Values are fixed numbers, so new operations should take new numbers rather than renumber
    /// these.
    /// </summary>
    public enum ConfirmOperation
    {
        ResetSender = 0,
        DeleteSender = 1,

        ResetAnswer = 2,
        ClearAnswers = 3,
        ClearSenders = 4,        
    }
    public enum DisplayIcons
    {
        None = 0,
        Invalid = 1,
        PPTLost = 2,
        Design = 3,
        NotMatchFile = 4,
        Run = 5,
    }

    /// <summary>
    /// A struct, so assigning it copies the strings and the Commands reference, not the list
    /// itself.
    /// </summary>
    public struct FileType
    {
        public CommandList Commands;
        public string Extension;
        public string ProperName;
        public string FullName;
        public string ContentType;
        public string IconPath;
        public short IconIndex;
    }
}
