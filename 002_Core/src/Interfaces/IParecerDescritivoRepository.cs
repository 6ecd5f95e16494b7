using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Written assessments, read per enrolment, class term and subject.
    /// </summary>
    public interface IParecerDescritivoRepository
    {
        /// <summary>
        /// All three keys together select the assessments for one subject in one term.
        /// </summary>
        IList<ParecerDescritivoModel> CarregarParecer(int cdMatricula, int cdTurmaEtapa, int cdDisciplina);
        
        Task Sincronizar(IList<ParecerDescritivo> pareceres);
    }
}
