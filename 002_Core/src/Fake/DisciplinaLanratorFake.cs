/*
 * Holds six fixed subjects, built once in the constructor, and each one is linked to the same
 * course taken from the course repository. CarregaDados filters them by the course of a
 * registration's class. GetPadrao returns the first subject.
 */
using Autofac;
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace Core.Fake
{
    public class DisciplinaLanratorFake : IDisciplinaRepository
    {
        private IList<DisciplinaModel> _disciplinas;

        public DisciplinaLanratorFake()
        {
            // Every subject gets the first course of the course repository.
            CursoModel _curso = null;
            // Resolving at construction time requires App.Container to be built before this class
            // is created. The scope is disposed as soon as the course has been read.
            using (var scope = App.Container.BeginLifetimeScope())
            {
                var curso = scope.Resolve<ICursoRepository>();
                // With no courses this yields null, and every subject then has a null ObjCurso.
                _curso = curso.CarregarCursos().FirstOrDefault();
            }

            _disciplinas = new List<DisciplinaModel>();

            _disciplinas.Add(new DisciplinaModel
            {
                CdDisciplina = 1,
                DsDisciplina = "Antropologia e História",
                DsCodigoDisciplina = "ANT-HIS",
                ObjCurso = _curso
            });

            _disciplinas.Add(new DisciplinaModel
            {
                CdDisciplina = 2,
                DsDisciplina = "Métodos e técnicas de pesquisa em Antropologia",
                DsCodigoDisciplina = "MET-PES-ANT",
                ObjCurso = _curso
            });

            _disciplinas.Add(new DisciplinaModel
            {
                CdDisciplina = 3,
                DsDisciplina = "Teoria Antropológica",
                DsCodigoDisciplina = "TEO-ANT",
                ObjCurso = _curso
            });

            _disciplinas.Add(new DisciplinaModel
            {
                CdDisciplina = 4,
                DsDisciplina = "Relações Interétnicas, Racismo e Conflitos",
                DsCodigoDisciplina = "REL-RAC-CON",
                ObjCurso = _curso
            });

            _disciplinas.Add(new DisciplinaModel
            {
                CdDisciplina = 5,
                DsDisciplina = "Relações de Gênero",
                DsCodigoDisciplina = "REL-GEN",
                ObjCurso = _curso
            });
            _disciplinas.Add(new DisciplinaModel
            {
                CdDisciplina = 6,
                DsDisciplina = "Antropologia e Meio Ambiente",
                DsCodigoDisciplina = "ANT-MAM",
                ObjCurso = _curso
            });
        }

        /// <summary>
        /// Compares courses by CdCurso; throws if matriculaModel or its ObjTurma is null.
        /// Results are sorted by name.
        /// </summary>
        public IList<DisciplinaModel> CarregaDados(MatriculaModel matriculaModel)
        {
            // The ?. operators turn missing courses into null, and two nulls compare equal. So if
            // the subjects have no course, they match only a class whose course is also null, and
            // otherwise nothing matches.
            return _disciplinas.Where(m => m.ObjCurso?.CdCurso == matriculaModel.ObjTurma.ObjCurso?.CdCurso).OrderBy(m => m.DsDisciplina).ToList();
        }

        public DisciplinaModel GetPadrao()
        {
            // Always the subject with CdDisciplina 1, whatever its course. It is never null,
            // because the constructor adds six entries.
            return _disciplinas.FirstOrDefault();
        }
    }
}
