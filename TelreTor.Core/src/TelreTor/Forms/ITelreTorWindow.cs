/*
 * Contract for a window: show, hide, focus, refresh and close it, report visibility, and load or
 * save its settings.
 */
namespace TelreTor.Forms
{
    public interface ITelreTorWindow
    {
        void ShowWindow();
        void HideWindow();
        bool IsVisible { get; }
        void FocusWindow();
        void LoadWindowSetting();
        void SaveWindowSetting();
        void CloseWindow();
        void RefreshWindow();
    }
}
