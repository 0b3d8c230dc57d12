/*
 * Handler signatures for arriving answers, groups and registrations, each taking the sender and an
 * arguments object of its own type.
 */
namespace TelreTor.Networks
{
    /// <summary>
    /// Answer arrived for handling
    /// </summary>    
    public delegate void AnswerArrivedEventHandler(object sender, AnswerArrivedEventArgs e);

    public delegate void GroupArrivedEventHandler(object sender, GroupArrivedEventArgs e);
    public delegate void RegisterArrivedEventHandler(object sender, RegisterArrivedEventArgs e);
}
