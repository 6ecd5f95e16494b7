/*
 * Reads and stores enrollment records in the local Realm database. A person's active enrollments
 * are read ordered by course name and turned into display DTOs, with the currently selected
 * enrollment flagged. Sincronizar writes server enrollments into the store in one asynchronous
 * transaction and links each one to a person and class already stored.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class MatriculaServiceDatabase : IMatriculaRepository
    {
        /// <summary>
        /// Only enrollments linked to this same person object with the active flag set are
        /// returned, sorted by the name of the class's course, and the query is materialized with
        /// ToList.
        /// </summary>
        public IList<MatriculaModel> CarregarMatriculasPessoa(PessoaModel pessoaModel)
        {
            return RealmPlugin.Instance.GetRealm().All<MatriculaModel>()
                                .Where(m => m.ObjPessoa == pessoaModel && m.SnAtivo == true)
                                .OrderBy(m=> m.ObjTurma.ObjCurso.DsCurso)
                                .ToList();                   

        }

        public IList<MatriculaDTO> CarregarMatriculasPessoaDTO(PessoaModel pessoaModel, MatriculaModel matriculaModelSelecionada)
        {
            var list = CarregarMatriculasPessoa(pessoaModel);

            var listMatriculas = new List<MatriculaDTO>();

            foreach (var matricula in list)
            {
                // Enrollments without a class or course are dropped because the DTO reads both.
                // matriculaModelSelecionada must not be null, since its code is compared for every
                // kept row.
                if (matricula?.ObjTurma?.ObjCurso != null)
                {
                    listMatriculas.Add(new MatriculaDTO()
                    {
                        CdMatricula = matricula.CdMatricula,
                        DsCurso = matricula.ObjTurma.ObjCurso.DsCurso,
                        DsTurma = matricula.ObjTurma.DsDescricao,
                        DsAnosemestre = matricula.ObjTurma.DsAnosemestre,
                        SnLido = true,
                        NrNaoLido = 0,
                        SnSelecionado = matriculaModelSelecionada.CdMatricula == matricula.CdMatricula
                    });
                }
                
            }

            return listMatriculas;
        }

        public MatriculaModel CarregarPorId(int id)
        {
            return RealmPlugin.Instance.GetRealm().Find<MatriculaModel>(id);
        }

        public async Task Sincronizar(IList<Matricula> matriculas)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (var item in matriculas)
                {
                    // Find looks up by primary key, so an enrollment already stored is updated in
                    // place inside the transaction and an unknown code starts a new object.
                    var matricula = tempRealm.Find<MatriculaModel>(item.CdMatricula);

                    if (matricula == null)
                    {
                        matricula = new MatriculaModel();
                        matricula.CdMatricula = item.CdMatricula;
                    }

                    // If the person or class code is not stored yet, Find yields null and the link
                    // stays empty. A null person also keeps the enrollment out of
                    // CarregarMatriculasPessoa.
                    matricula.ObjPessoa = tempRealm.Find<PessoaModel>(item.CdPessoa);
                    matricula.ObjTurma = tempRealm.Find<TurmaModel>(item.CdTurma);
                    matricula.SnMatriculado = item.SnMatriculado;
                    matricula.DsSituacaoMatricula = item.DsSituacaoMatricula;
                    matricula.SnAtivo = item.SnAtivo;

                    //Insert ou Update
                    tempRealm.Add(matricula, update: false);
                }

            });
        }
    }
}
