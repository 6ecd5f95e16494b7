using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Opens the app's page in the store.
    /// </summary>
    public interface ILojaApp
    {
        Task Abrir();
    }
}
