using Core.DTOs;
using Core.DTOs.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Files of the support material, with their download state on this device.
    /// </summary>
    public interface IMaterialApoioArquivoRepository
    {
        IList<MaterialApoioArquivoDTO> CarregarArquivos(int cdMaterialApoio, int cdMatricula, int cdDisciplina, int cdTurma);

        /// <summary>
        /// Stores the file's download id and downloading/downloaded flags.
        /// </summary>
        void AtualizarProgressoDownload(MaterialApoioArquivoDTO materialApoioArquivoDTO);

        /// <summary>
        /// Marks every file as not downloaded, after the media folder is deleted.
        /// </summary>
        Task ResetarArquivosBaixados();

        Task Sincronizar(IList<MaterialApoioArquivo> materiaisApoioArquivos);
    }
}
