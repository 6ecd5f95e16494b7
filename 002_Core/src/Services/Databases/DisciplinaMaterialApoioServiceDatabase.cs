/*
 * Provides the support-material list of subjects for a student from the shared Realm store. Each
 * row is paired with an unread count from the injected material repository. Reads return only
 * active rows, and Sincronizar upserts incoming rows, SnAtivo flag included, in a single write
 * transaction.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class DisciplinaMaterialApoioServiceDatabase : IDisciplinaMaterialApoioRepository
    {
        private readonly IMaterialApoioRepository _materialApoio;

        public DisciplinaMaterialApoioServiceDatabase(IMaterialApoioRepository materialApoio)
        {
            _materialApoio = materialApoio;
        }

        /// <summary>
        /// Returns the first active row for enrollment, class and subject, or null if there is
        /// none. The unread-count call passes the subject before the class, which differs from this
        /// method's parameter order. SnLido is true only when that count is zero.
        /// </summary>
        public DisciplinaMaterialApoioDTO CarregarDisciplinaPorId(int cdMatricula, int cdTurma, int cdDisciplina)
        {
            var entity = RealmPlugin.Instance.GetRealm().All<DisciplinaMaterialApoioModel>()
                .Where(d => d.CdMatricula == cdMatricula)
                .Where(d => d.CdTurma == cdTurma)
                .Where(d => d.CdDisciplina == cdDisciplina)
                .Where(d => d.SnAtivo == true)
                .FirstOrDefault();

            if (entity is null)
            {
                return null;
            }

            var nrNaoLido = _materialApoio.CarregarTotalNaoLido(entity.CdMatricula, entity.CdDisciplina, entity.CdTurma);
            var disciplina = new DisciplinaMaterialApoioDTO(entity);
            disciplina.NrNaoLido = nrNaoLido;
            disciplina.SnLido = nrNaoLido == 0;

            return disciplina;
        }

        /// <summary>
        /// Filters by class enrollment and sorts by subject name. Each row gets its own unread
        /// count, so there is one repository call per subject.
        /// </summary>
        public IList<DisciplinaMaterialApoioDTO> CarregarDisciplinas(int cdMatricula, int cdTurmaMatricula)
        {
            var disciplinasDTO = new List<DisciplinaMaterialApoioDTO>();

            var disciplinas = RealmPlugin.Instance.GetRealm().All<DisciplinaMaterialApoioModel>()
                .Where(d => d.CdMatricula == cdMatricula)
                .Where(d => d.CdTurmaMatricula == cdTurmaMatricula)
                .Where(d => d.SnAtivo == true)
                .OrderBy(d => d.DsDisciplina).ToList();

            foreach (var disciplina in disciplinas)
            {
                var nrNaoLido = _materialApoio.CarregarTotalNaoLido(disciplina.CdMatricula, disciplina.CdDisciplina, disciplina.CdTurma);
                var disciplinaMaterial = new DisciplinaMaterialApoioDTO(disciplina);
                disciplinaMaterial.NrNaoLido = nrNaoLido;
                disciplinaMaterial.SnLido = nrNaoLido == 0;

                disciplinasDTO.Add(disciplinaMaterial);
            }

            return disciplinasDTO;
        }

        /// <summary>
        /// Matches rows on subject, enrollment and class, the same key that CarregarDisciplinaPorId
        /// reads by. Non-key fields, including SnAtivo, are overwritten, and stored rows missing
        /// from the input are left unchanged.
        /// </summary>
        public async Task Sincronizar(IList<DisciplinaMaterialApoio> disciplinaMateriais)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (var disciplina in disciplinaMateriais)
                {
                    var disciplinaMaterial = tempRealm.All<DisciplinaMaterialApoioModel>()
                        .Where(d => d.CdDisciplina == disciplina.CdDisciplina)
                        .Where(d => d.CdMatricula == disciplina.CdMatricula)
                        .Where(d => d.CdTurma == disciplina.CdTurma)
                        .FirstOrDefault();

                    if (disciplinaMaterial is null)
                    {
                        disciplinaMaterial = new DisciplinaMaterialApoioModel();
                        disciplinaMaterial.CdDisciplina = disciplina.CdDisciplina;
                        disciplinaMaterial.CdMatricula = disciplina.CdMatricula;
                        disciplinaMaterial.CdTurma = disciplina.CdTurma;
                    }

                    disciplinaMaterial.CdTurmaMatricula = disciplina.CdTurmaMatricula;
                    disciplinaMaterial.DsDisciplina = disciplina.DsDisciplina;
                    disciplinaMaterial.DsTurma = disciplina.DsTurma;
                    disciplinaMaterial.DsQuantidadeMateriais = disciplina.DsQuantidadeMateriais;
                    disciplinaMaterial.SnDisciplinaForaTurmaMatricula = disciplina.SnDisciplinaForaTurmaMatricula;
                    disciplinaMaterial.SnAtivo = disciplina.SnAtivo;

                    // New objects are inserted here. A row found by the query is already managed
                    // by this realm, so the assignments above are written as part of the
                    // transaction.
                    tempRealm.Add(disciplinaMaterial, update: false);
                }
            });
        }
    }
}
