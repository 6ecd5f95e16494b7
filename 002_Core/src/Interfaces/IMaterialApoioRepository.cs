using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Support material of an enrolment per subject and class.
    /// </summary>
    public interface IMaterialApoioRepository
    {
        IList<MaterialApoioModel> CarregarMateriais(int cdMatricula, int cdDisciplina, int cdTurma);

        MaterialApoioModel CarregarPorId(int cdMaterialApoio, int cdMatricula, int cdDisciplina, int cdTurmaMatricula);

        /// <summary>
        /// For a timeline entry, which knows the person but not the enrolment.
        /// </summary>
        MaterialApoioModel CarregarPorPessoa(int cdMaterialApoio, int cdPessoa, int cdDisciplina);

        int CarregarTotalNaoLido(int cdMatricula, int cdDisciplina, int cdTurma);

        void MarcarLido(int cdMaterialApoio, int cdMatricula, int cdDisciplina, int cdTurma);

        Task Sincronizar(IList<MaterialApoio> materiaisApoio);
    }
}
