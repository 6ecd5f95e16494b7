namespace Core.Interfaces
{
    /// <summary>
    /// Keys of the app parameters that hold the latest and the minimum version for this platform.
    /// </summary>
    public interface IChaveParametro
    {
        string GetUltimaVersao();

        string GetVersaoMinima();
    }
}
