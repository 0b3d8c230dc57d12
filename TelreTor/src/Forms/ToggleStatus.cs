/*
 * Two-state switch; On has value zero, so it is the default.
 */
namespace TelreTor.Forms
{
  public enum ToggleStatus
  {
    On,
    Off
  }
}
