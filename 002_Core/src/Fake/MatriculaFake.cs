/*
 * Serves enrollments from a static list assigned by callers. Enrollments for a person are sorted
 * by course name and mapped to DTOs that flag the selected one. The default is the list's first
 * item. Configuring a default and syncing both do nothing.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace Core.Fake
{
    public class MatriculaFake : IMatriculaRepository
    {
        /// <summary>
        /// Static, so it is shared by every instance.
        /// </summary>
        public static IList<MatriculaModel> Matriculas;

        public IList<MatriculaModel> CarregarMatriculasPessoa(PessoaModel pessoaModel)
        {
            // Every matched enrollment needs a non-null class and course, because sorting reads
            // the course name.
            return Matriculas
                .Where(m => m.ObjPessoa == pessoaModel)
                .OrderBy(m => m.ObjTurma.ObjCurso.DsCurso)
                .ToList();
        }

        public IList<MatriculaDTO> CarregarMatriculasPessoaDTO(PessoaModel pessoaModel, MatriculaModel matriculaModelSelecionada)
        {
            IList<MatriculaModel> listaMatriculaModel = CarregarMatriculasPessoa(pessoaModel);

            List<MatriculaDTO> listaMatriculaDTO = new List<MatriculaDTO>();
            foreach (MatriculaModel matriculaModel in listaMatriculaModel)
            {
                // Each DTO is marked read with zero unread items.
                listaMatriculaDTO.Add(new MatriculaDTO
                {
                    CdMatricula = matriculaModel.CdMatricula,
                    DsCurso = matriculaModel.ObjTurma.ObjCurso.DsCurso,
                    SnLido = true,
                    NrNaoLido = 0,
                    SnSelecionado = matriculaModelSelecionada.CdMatricula == matriculaModel.CdMatricula
                });
            }

            return listaMatriculaDTO;
        }

        public MatriculaModel CarregaPadrao()
        {
            // Returns the first item in list order, unsorted, or null when the list is empty.
            return Matriculas.FirstOrDefault();
        }

        /// <summary>
        /// Does nothing, so CarregaPadrao keeps returning the list's first item.
        /// </summary>
        public void ConfiguraPadrao(MatriculaModel matriculaModel)
        {

        }

        public MatriculaModel CarregarPorId(int id)
        {
            return Matriculas
                .Where(m => m.CdMatricula == id)
                .FirstOrDefault();
        }

        /// <summary>
        /// Completes at once and discards the given enrollments.
        /// </summary>
        public System.Threading.Tasks.Task Sincronizar(IList<Matricula> matriculas) => System.Threading.Tasks.Task.CompletedTask;
    }
}
