/*
 * Per-instance enrollment source holding one seeded enrollment that has no person or class. The
 * first call to CarregarMatriculasPessoa adds it, and later calls return the same list whatever
 * person is passed. CarregaPadrao and CarregarPorId read the list directly, so they return null
 * until that call has run.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace Core.Fake
{
    public class MatriculaLanratorFake : IMatriculaRepository
    {
        private IList<MatriculaModel> _matriculas;

        public MatriculaLanratorFake()
        {
            _matriculas = new List<MatriculaModel>();
        }

        public IList<MatriculaModel> CarregarMatriculasPessoa(PessoaModel pessoaModel)
        {
            // Seeds only when empty, so repeated calls do not add duplicates.
            if(_matriculas.Count == 0)
            {
                _matriculas.Add(new MatriculaModel
                {
                    CdMatricula = 1,              
                    ObjPessoa = null,
                    ObjTurma = null,
                    SnMatriculado = true,
                    DsSituacaoMatricula = "Matriculado"              
                });
            }
            return _matriculas;
        }

        public MatriculaModel CarregaPadrao()
        {
            return _matriculas.FirstOrDefault();
        }

        public void ConfiguraPadrao(MatriculaModel matriculaModel)
        {
            
        }

        /// <summary>
        /// A null selection yields false through ?. instead of throwing, and DsCurso is left unset.
        /// </summary>
        public IList<DTOs.MatriculaDTO> CarregarMatriculasPessoaDTO(PessoaModel pessoaModel, MatriculaModel matriculaModelSelecionada) =>
            CarregarMatriculasPessoa(pessoaModel).Select(m => new DTOs.MatriculaDTO { CdMatricula = m.CdMatricula, SnLido = true, SnSelecionado = m.CdMatricula == matriculaModelSelecionada?.CdMatricula }).ToList();

        /// <summary>
        /// Returns null before the first CarregarMatriculasPessoa call, because the list is still
        /// empty.
        /// </summary>
        public MatriculaModel CarregarPorId(int id) => _matriculas.Where(m => m.CdMatricula == id).FirstOrDefault();

        public System.Threading.Tasks.Task Sincronizar(IList<Matricula> matriculas) => System.Threading.Tasks.Task.CompletedTask;
    }
}
