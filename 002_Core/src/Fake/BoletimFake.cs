/*
 * Assembles a subject's report card from three injected sources. The individual record supplies
 * the averages and the written assessment, and the exam source supplies the graded items. Each
 * call to CarregarDetalhesDisciplina builds a new list of three groups: exams, then averages, then
 * the written assessment. CarregaDados returns a list that stays empty.
 */
using Core.DTOs;
using Core.Enums;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Core.Fake
{
    public class BoletimFake : IBoletimRepository
    {
        private readonly INotaAuxiliarRepository _notaAuxiliar;
        private readonly INotaParecerRepository _notaParecer;
        private readonly IFiProvaRepository _fiProva;
        private readonly IFichaIndividualRepository _fichaIndividual;

        /// <summary>
        /// Created empty in the constructor and never filled here, so CarregaDados always returns
        /// this same empty instance.
        /// </summary>
        private IList<BoletimListaGrupoDTO> _grupoNota;

        public BoletimFake(INotaAuxiliarRepository notaAuxiliar, INotaParecerRepository notaParecer, IFiProvaRepository fiProva, IFichaIndividualRepository fichaIndividual)
        {
            _notaAuxiliar = notaAuxiliar;
            _notaParecer = notaParecer;
            _fiProva = fiProva;
            _fichaIndividual = fichaIndividual;

            _grupoNota = new List<BoletimListaGrupoDTO>();
        }


        public IList<BoletimListaGrupoDTO> CarregaDados()
        {
            return _grupoNota;
        }

        public FiProvaModel CarregaPorId(int id)
        {
            // Passes the id straight to the exam source, with no lookup of its own.
            return _fiProva.CarregarPorId(id);
        }

        public IList<BoletimListaGrupoDTO> CarregarDetalhesDisciplina(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            List<BoletimListaGrupoDTO> _notas = new List<BoletimListaGrupoDTO>();
            // This record feeds three averages, the exam group's right-hand title and the written
            // assessment. A null result therefore throws NullReferenceException further down.
            var fichaIndividualModel = _fichaIndividual.CarregarFichaPorTurmaDisciplinaPessoa(turmaEtapaModel, disciplinaModel, pessoaModel);

            var medias = new BoletimListaGrupoDTO()
            {
                TituloEsquerda = "Médias",
                Template = TemplateBoletimGrupoEnum.NotaAuxiliar,
            };

            // This average is a fixed 8.70 whatever the inputs are. The other three averages come
            // from the individual record.
            medias.Add(new BoletimMediaDTO()
            {
                DsNome = "Recuperação",
                VlMedia = 8.70
            });
            medias.Add(new BoletimMediaDTO()
            {
                DsNome = "Sem ajuste",
                VlMedia = fichaIndividualModel.VlNotaSa
            });
            medias.Add(new BoletimMediaDTO()
            {
                DsNome = "Com ajuste",
                VlMedia = fichaIndividualModel.VlAjuste
            });
            medias.Add(new BoletimMediaDTO()
            {
                DsNome = "Professor",
                VlMedia = fichaIndividualModel.VlNota
            });


            var fiProvaModel = _fiProva.CarregarPorTurmaDisciplinaPessoa(turmaEtapaModel, disciplinaModel, pessoaModel);

            var provas = new BoletimListaGrupoDTO()
            {
                TituloEsquerda = string.Format("{0}º {1}", turmaEtapaModel.NrEtapa, turmaEtapaModel.ObjTurma.DsDescricaoEtapa),
                TituloDireita = string.Format("Média {0:N2}", fichaIndividualModel.VlNota),
                Template = TemplateBoletimGrupoEnum.Nota,
            };

            // Each exam record becomes one item of the group. An empty result gives a group with a
            // title and no rows, and a null result throws.
            foreach (var item in fiProvaModel)
            {
                provas.Add(item);
            }

            var parecer = new BoletimListaGrupoDTO()
            {
                TituloEsquerda = "Parecer descritivo",
                Template = TemplateBoletimGrupoEnum.NotaParecer
            };
            parecer.Add(new BoletimParecerDTO()
            {
                DsDescricao = fichaIndividualModel.DsParecerDescritivo
            });

            // The groups are added in a different order from the one in which they were built. The
            // result lists exams first, then averages, then the written assessment.
            _notas.Add(provas);
            _notas.Add(medias);
            _notas.Add(parecer);

            return _notas;
        }
    }
}
