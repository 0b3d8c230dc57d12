
namespace TelreTor.Models
{
    /// <summary>
    /// Names are single letters, so the tag text stored on a shape is just Q or C.
    /// </summary>
    public enum ShapeTag
    {
        /// <summary>
        /// Question shape
        /// </summary>
        Q,
        /// <summary>
        /// Choice shape in question
        /// </summary>
        C,        
    }    
    /// <summary>
    /// Item types of PowerPoint objects on a question slide, with the numbers of QuestionItemType.
    /// </summary>
    public enum PPTObjectType : short
    {
        ItemChoice = 0,
        ItemAnswer = 2,
    }
    public delegate void QAModelEventHandler(object sender, QAModelEventArgs e);

    /// <summary>
    /// None is 0, the default when an item was neither added nor updated.
    /// </summary>
    public enum ItemUpdateMode
    {
        None = 0,
        Added = 1,
        Updated = 2,
    }
}
