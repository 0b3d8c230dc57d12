/*
 * Handler signature that receives a sender and a ColorChangeArgs when a color changes.
 */
namespace TelreTor.Controls
{
    public delegate void ColorChangedHandler(object sender, ColorChangeArgs e);
}
