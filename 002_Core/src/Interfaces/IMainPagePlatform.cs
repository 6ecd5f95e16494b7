namespace Core.Interfaces
{
    /// <summary>
    /// Platform side of the main page: applies the school's theme (status bar and the like).
    /// </summary>
    public interface IMainPagePlatform
    {
        void ConfigurarTema(string dsTemaChave);
    }
}
