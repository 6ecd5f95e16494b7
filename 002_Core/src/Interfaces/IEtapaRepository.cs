using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Grading terms of an enrolment, one of them current.
    /// </summary>
    public interface IEtapaRepository
    {
        EtapaModel CarregarEtapaAtual(int cdMatricula);

        IList<EtapaModel> CarregarEtapas(int cdMatricula);

        Task Sincronizar(IList<Etapa> etapas);
    }
}
