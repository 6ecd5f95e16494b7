/*
 * Produces a sample report card of three groups. The first holds two randomly named and scored
 * grades, the second holds every auxiliary grade from the injected source, and the third holds
 * written assessment "1". Both CarregaDados and CarregarDetalhesDisciplina rebuild the groups on
 * every call, inside one shared list. The evaluation type comes from the application resource
 * "TipoAvaliacao". CarregaPorId returns a fixed grade that is stamped with the current time.
 */
using Core.DTOs;
using Core.Enums;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Core.Fake
{
    public class BoletimLanratorFake : IBoletimRepository
    {
        private readonly INotaAuxiliarRepository _notaAuxiliar;
        private readonly INotaParecerRepository _notaParecer;

        /// <summary>
        /// The same list instance is returned on every call. A caller keeping an earlier result
        /// will see it cleared and refilled by the next call.
        /// </summary>
        private IList<BoletimListaGrupoDTO> _grupoNota;

        public BoletimLanratorFake(INotaAuxiliarRepository notaAuxiliar, INotaParecerRepository notaParecer)
        {
            _notaAuxiliar = notaAuxiliar;
            _notaParecer = notaParecer;

            _grupoNota = new List<BoletimListaGrupoDTO>();
        }


        public IList<BoletimListaGrupoDTO> CarregaDados()
        {
            // Clearing first makes the count check below always pass, so the groups are rebuilt on
            // each call.
            _grupoNota.Clear();

            if (_grupoNota.Count == 0)
            {
                // This unboxing cast throws if the resource key is missing or the stored value is
                // not a boxed int.
                var tipoAvaliacao = (int)Application.Current.Resources["TipoAvaliacao"];

                var nota = new BoletimListaGrupoDTO()
                {
                    Template = TemplateBoletimGrupoEnum.Nota,
                };

                // A new generator is made on each call, so names and scores vary from call to
                // call.
                Random random = new Random();

                var provas = new Dictionary<int, string>();
                provas.Add(0, "Prova inicial da disciplina");
                provas.Add(1, "Prova final da disciplina");

                // Two grades are built. When i is 1 the grade is read with concept "A", and when i
                // is 2 it is unread with concept "B".
                for (int i = 1; i <= 2; i++)
                {
                    var lido = true;
                    var conceito = "A";

                    var np = string.Empty;

                    switch (i)
                    {
                        case 2:
                            lido = false;
                            conceito = "B";
                            break;
                    }

                    // Next(0, 2) returns 0 or 1, which are exactly the dictionary's two keys, so
                    // the lookup cannot miss.
                    np = provas[random.Next(0, 2)];


                    nota.Add(new NotaModel()
                    {
                        NomeProva = np,
                        Data = DateTimeOffset.Now.AddDays(-i-5),
                        Valor = random.Next(1, 11),
                        Conceito = conceito,
                        TipoAvaliacao = tipoAvaliacao,
                        Lido = lido
                    });
                }

                var notaAuxiliar = new BoletimListaGrupoDTO()
                {
                    Template = TemplateBoletimGrupoEnum.NotaAuxiliar
                };

                foreach (var item in this._notaAuxiliar.CarregaDados())
                {
                    notaAuxiliar.Add(item);
                }

                var notaParecer = new BoletimListaGrupoDTO()
                {
                    Template = TemplateBoletimGrupoEnum.NotaParecer
                };
                // Always loads the written assessment with id "1".
                notaParecer.Add(_notaParecer.CarregaPorId("1"));

                _grupoNota.Add(nota);
                _grupoNota.Add(notaAuxiliar);
                _grupoNota.Add(notaParecer);
            }

            return _grupoNota;
        }

        public NotaModel CarregaPorId(string id)
        {
            // Reads the same resource as CarregaDados, with the same failure cases.
            var tipoAvaliacao = (int)Application.Current.Resources["TipoAvaliacao"];

            return new NotaModel
            {
                NomeProva = "Prova final da disciplina",
                Data = DateTimeOffset.Now,
                Valor = 8.50,
                Conceito = "A",
                TipoAvaliacao = tipoAvaliacao,
                Curso = "Antropologia",
                Turma = "8A",
                Disciplina = "Antropologia e História",
                Professor = "Renato Alves Duarte",
            };
        }

        /// <summary>
        /// Ignores all three arguments and returns the same sample groups as CarregaDados.
        /// </summary>
        public IList<BoletimListaGrupoDTO> CarregarDetalhesDisciplina(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel) => CarregaDados();
    }
}
