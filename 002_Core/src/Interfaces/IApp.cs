namespace Core.Interfaces
{
    /// <summary>
    /// The running app as the platform sees it.
    /// </summary>
    public interface IApp
    {
        void FecharApp();
    }
}
