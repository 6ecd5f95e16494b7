/*
 * Reads a student's lesson records for one discipline and stage from the local Realm database, and
 * records when a lesson is read. Every query builder filters by the same four conditions: the
 * discipline object, the person object, the stage number taken from the class-stage model, and the
 * active flag. MarcarLido writes the read flag. When the configuration has a selected profile with
 * a person, it also writes a content-control entry that waits to be synchronized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.DTOs.Api;
using Core.DTOs.Api.EnfileiradorRequest;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Realms;

namespace Core.Services.Databases
{
    public class AulaAlunoServiceDatabase : IAulaAlunoRepository
    {
        /// <summary>
        /// Used only by MarcarLido, to find the selected profile whose person supplies the codes of
        /// the content-control entry.
        /// </summary>
        private readonly IConfiguracaoRepository _configuracao;

        public AulaAlunoServiceDatabase(IConfiguracaoRepository configuracao)
        {
            _configuracao = configuracao;
        }

        public AulaAlunoModel CarregarPorId(int id)
        {
            return RealmPlugin.Instance.GetRealm().Find<AulaAlunoModel>(id);
        }

        /// <summary>
        /// Returns the newest lesson first by DtAula. ToList materializes the results, so an empty
        /// list comes back when nothing matches.
        /// </summary>
        public IList<AulaAlunoModel> CarregarDetalhesDisciplina(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            return RealmPlugin.Instance.GetRealm().All<AulaAlunoModel>()
                .Where(aa => aa.ObjDisciplina == disciplinaModel)
                .Where(aa => aa.ObjPessoa == pessoaModel)
                .Where(aa => aa.NrEtapa == turmaEtapaModel.NrEtapa)
                .Where(aa => aa.SnAtivo == true)
                .OrderByDescending(aa => aa.DtAula)
                .ToList();
        }

        /// <summary>
        /// ToList loads the matches so that Sum runs in memory. For three active lessons with
        /// NrQtdAula 2, 1 and 2 the result is 5, and no match gives 0.
        /// </summary>
        public int CarregarTotalAulas(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {           
            return RealmPlugin.Instance.GetRealm().All<AulaAlunoModel>()
                .Where(aa => aa.ObjDisciplina == disciplinaModel)
                .Where(aa => aa.ObjPessoa == pessoaModel)
                .Where(aa => aa.NrEtapa == turmaEtapaModel.NrEtapa)
                .Where(aa => aa.SnAtivo == true)
                .ToList()
                .Sum(aa => aa.NrQtdAula);
        }

        /// <summary>
        /// Uses the same filter as the lesson total but sums NrQtdFalta, so lessons without
        /// absences add 0.
        /// </summary>
        public int CarregarTotalFaltas(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            return RealmPlugin.Instance.GetRealm().All<AulaAlunoModel>()
                .Where(aa => aa.ObjDisciplina == disciplinaModel)
                .Where(aa => aa.ObjPessoa == pessoaModel)
                .Where(aa => aa.NrEtapa == turmaEtapaModel.NrEtapa)
                .Where(aa => aa.SnAtivo == true)
                .ToList()
                .Sum(aa => aa.NrQtdFalta);
        }

        /// <summary>
        /// Counts the active matching lessons whose SnLido is still false; lessons already read and
        /// inactive lessons are left out.
        /// </summary>
        public int CarregarTotalNaoLidoPorTurmaDisciplinaPessoa(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            return RealmPlugin.Instance.GetRealm().All<AulaAlunoModel>()
                .Where(aa => aa.ObjDisciplina == disciplinaModel)
                .Where(aa => aa.ObjPessoa == pessoaModel)
                .Where(aa => aa.NrEtapa == turmaEtapaModel.NrEtapa)
                .Where(aa => aa.SnAtivo == true)
                .Where(aa => aa.SnLido == false)
                .Count();
        }

        /// <summary>
        /// No ordering is applied, so the text comes from whichever matching record is returned
        /// first. The result is null when nothing matches or when that field is null.
        /// </summary>
        public string CarregarPercentualFrequencia(TurmaEtapaModel turmaEtapaModel, DisciplinaModel disciplinaModel, PessoaModel pessoaModel)
        {
            return RealmPlugin.Instance.GetRealm().All<AulaAlunoModel>()
                .Where(aa => aa.ObjDisciplina == disciplinaModel)
                .Where(aa => aa.ObjPessoa == pessoaModel)
                .Where(aa => aa.NrEtapa == turmaEtapaModel.NrEtapa)
                .Where(aa => aa.SnAtivo == true)
                .FirstOrDefault()?.DsPercentualFrequencia;
        }

        public Task Sincronizar(IList<AulaAluno> aulasAlunos)
        {
            return Task.CompletedTask;
        }

        public void MarcarLido(int id)
        {
            Realm realm = RealmPlugin.Instance.GetRealm();
            AulaAlunoModel aulaAlunoModel = realm.Find<AulaAlunoModel>(id);
            // An unknown id is ignored silently, with no write and no control entry.
            if (aulaAlunoModel == null)
                return;

            realm.Write(() =>
            {
                // One timestamp is shared by DtLido on the lesson and by both dates of the control
                // entry, so all three match exactly.
                DateTimeOffset now = DateTimeOffset.Now;
                aulaAlunoModel.SnLido = true;
                aulaAlunoModel.DtLido = now;
                realm.Add(aulaAlunoModel, false);

                var configuracaoModel = _configuracao.Carregar();
                // Returning here leaves only the lambda. The write still commits, so the lesson
                // stays marked read but gets no control entry.
                if (configuracaoModel == null ||
                    configuracaoModel.ObjPerfilSelecionado == null ||
                    configuracaoModel.ObjPerfilSelecionado.ObjPessoa == null) 
                    return;

                // The entry gets a new GUID as its key and the lesson id as its content code, and
                // status AGUARDANDO marks it as pending synchronization.
                var controleConteudoModel = new ControleConteudoModel
                {
                    Id = Guid.NewGuid().ToString(),
                    CdChave = (int)ControleConteudoCdChaveEnum.AULA_ALUNO,
                    CdConteudo = id,
                    CdResponsavel = configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdResponsavel,
                    CdAluno = configuracaoModel.ObjPerfilSelecionado.ObjPessoa.CdPessoa,
                    CdCliente = configuracaoModel.ObjPerfilSelecionado.ObjPessoa.ObjCliente.CdCliente,
                    DtLido = now,
                    DtControle = now,
                    CdStatusSincronizacao = (int)ControleConteudoCdStatusSincronizacaoEnum.AGUARDANDO
                };
                realm.Add(controleConteudoModel, false);
            });
        }
    }
}
