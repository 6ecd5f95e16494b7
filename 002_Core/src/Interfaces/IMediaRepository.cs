using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Averages of an enrolment per term and subject.
    /// </summary>
    public interface IMediaRepository
    {
        IList<MediaModel> CarregarMedias(int cdMatricula, int cdTurmaEtapa, int cdDisciplina);

        Task Sincronizar(IList<Media> medias);
    }
}
