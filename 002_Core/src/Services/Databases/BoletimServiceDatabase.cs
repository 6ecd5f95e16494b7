/*
 * Builds the report card detail for one subject, person and class stage as a list of display
 * groups. It reads the individual record (ficha) through IFichaIndividualRepository and the
 * partial grades through IFiProvaRepository. It then assembles up to three groups: partial grades,
 * averages and descriptive assessment. CarregaPorId separately fetches one FiProvaModel by primary
 * key.
 */
using System.Collections.Generic;
using Core.DTOs;
using Core.Enums;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;

namespace Core.Services.Databases
{
    public class BoletimServiceDatabase : IBoletimRepository
    {
        private readonly IFichaIndividualRepository _fichaIndividual;
        private readonly IFiProvaRepository _fiProva;

        public BoletimServiceDatabase(IFichaIndividualRepository fichaIndividual, IFiProvaRepository fiProva)
        {
            _fichaIndividual = fichaIndividual;
            _fiProva = fiProva;
        }

        /// <summary>
        /// Returns null when no FiProvaModel has this key.
        /// </summary>
        public FiProvaModel CarregaPorId(int id)
        {
            return RealmPlugin.Instance.GetRealm().Find<FiProvaModel>(id);
        }
        /// <summary>
        /// Returns an empty list when there is no ficha, and in that case the partial grades are
        /// never loaded.
        /// </summary>
        public IList<BoletimListaGrupoDTO> CarregarDetalhesDisciplina(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            var dados = new List<BoletimListaGrupoDTO>();
            var ficha = _fichaIndividual.CarregarFichaPorTurmaDisciplinaPessoa(turmaEtapaModel, disciplinaModel, pessoaModel);

            if (ficha == null)
                return dados;

            // Médias
            BoletimListaGrupoDTO medias = new BoletimListaGrupoDTO
            {
                TituloEsquerda = "Médias",
                Template = TemplateBoletimGrupoEnum.NotaAuxiliar
            };

            // Each average is added only when its value is set, always in this fixed order. A
            // ficha with only VlNota and VlMediaAnual gives two rows, "Média final da etapa" then
            // "Média anual".
            if (ficha.VlNotaSa != null)
            {
                medias.Add(new BoletimMediaDTO
                {
                    DsNome = "Sem ajuste",
                    VlMedia = ficha.VlNotaSa
                });
            }
            if (ficha.VlAjuste != null)
            {
                medias.Add(new BoletimMediaDTO
                {
                    DsNome = "Ajuste",
                    VlMedia = ficha.VlAjuste
                });
            }
            if (ficha.VlExame != null)
            {
                medias.Add(new BoletimMediaDTO
                {
                    DsNome = "Recuperação",
                    VlMedia = ficha.VlExame
                });
            }
            if (ficha.VlNota != null)
            {
                medias.Add(new BoletimMediaDTO
                {
                    DsNome = "Média final da etapa",
                    VlMedia = ficha.VlNota
                });
            }
            if (ficha.VlMediaAnual != null)
            {
                medias.Add(new BoletimMediaDTO
                {
                    DsNome = "Média anual",
                    VlMedia = ficha.VlMediaAnual
                });
            }
            if (ficha.VlExameFinal != null)
            {
                medias.Add(new BoletimMediaDTO
                {
                    DsNome = "Exame final",
                    VlMedia = ficha.VlExameFinal
                });
            }
            if (ficha.VlMediaFinal != null)
            {
                medias.Add(new BoletimMediaDTO
                {
                    DsNome = "Média final",
                    VlMedia = ficha.VlMediaFinal
                });
            }

            var fi = _fiProva.CarregarPorTurmaDisciplinaPessoa(turmaEtapaModel, disciplinaModel, pessoaModel);
            // The right-hand title shows the stage average with two decimals, using the current
            // culture's separator: 7.5 becomes "Média 7.50". A null VlNota formats as an empty
            // value.
            BoletimListaGrupoDTO parciais = new BoletimListaGrupoDTO
            {
                TituloEsquerda = turmaEtapaModel.ToUIComponent(),
                TituloDireita = string.Format("Média {0:N2}", ficha.VlNota),
                Template = TemplateBoletimGrupoEnum.Nota
            };

            // Each partial grade item becomes one row of this group.
            foreach (var ft in fi)
            {
                parciais.Add(ft);
            }

            BoletimListaGrupoDTO parecer = new BoletimListaGrupoDTO
            {
                TituloEsquerda = "Parecer descritivo",
                Template = TemplateBoletimGrupoEnum.NotaParecer
            };

            // A null or empty text leaves this group without rows.
            if (!string.IsNullOrEmpty(ficha.DsParecerDescritivo))
            {
                parecer.Add(new BoletimParecerDTO
                {
                    DsDescricao = ficha.DsParecerDescritivo
                });
            }

            // Groups are returned as partials, then averages, then descriptive, which differs from
            // the order they were built in. Groups with no rows are dropped.
            if (parciais.Count > 0)
            {
                dados.Add(parciais);
            }

            if (medias.Count > 0)
            {
                dados.Add(medias);
            }

            if (parecer.Count > 0)
            {
                dados.Add(parecer);
            }

            return dados;
        }
    }
}
