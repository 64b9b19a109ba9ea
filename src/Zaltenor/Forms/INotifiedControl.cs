namespace Zaltenor.Forms
{
    /// <summary>
    /// An editor whose pending edits its owner can throw away.
    /// </summary>
    public interface INotifiedControl
    {
        void RejectChanges();
    }
}
