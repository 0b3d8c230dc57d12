/*
 * Handler signatures for device events: USB and network notifications, plus group, register,
 * answer and button acknowledgements, each taking a sender and its own event arguments type.
 */
namespace TelreTor.Devices
{
    public delegate void USBNotifyEventHandler(object sender, USBNotifyEventArgs e);
    public delegate void GroupAckEventHandler(object sender, GroupAckEventArgs e);
    public delegate void RegisterAckEventHandler(object sender, RegisterAckEventArgs e);
    public delegate void AnswerAckEventHandler(object sender, AnswerAckEventArgs e);
    public delegate void ButtonAckEventHandler(object sender, ButtonAckEventArgs e);
    public delegate void NetworkNotifyEventHandler(object sender, NetworkNotifyEventArgs e);
}
