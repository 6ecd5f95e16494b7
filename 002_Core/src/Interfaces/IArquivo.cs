using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Files on the device: save, check and open with another app.
    /// </summary>
    public interface IArquivo
    {
        Task Abrir(string arquivo, string nome);

        Task Salvar(string diretorio, string nome, byte[] bytes);

        bool Verificar(string arquivo);
    }
}
