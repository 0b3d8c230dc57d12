/*
 * Describes a command by category, group text, order and display text, with a WindowType and an
 * OnExecute method that runs it; category numbers are not consecutive.
 */
namespace TelreTor.Common
{
    public enum SystemCommandCategory : byte
    {
        Windows = 0,
        Database = 1,
        Setting = 2,
        Common = 5,
        Debug = 6,
        Application = 9,
    }
    public interface ISystemCommand
    {
        SystemCommandCategory Category { get; }
        string GroupText { get; }
        int CommandOrder { get; }
        string Text { get; }
        WindowType WindowType { get; }
        void OnExecute();
    }
}
