using Core.Models;
using FFImageLoading;
using FFImageLoading.Cache;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Plugins
{
    /// <summary>
    /// Created lazily on first access of Instance; every GetRealm call opens the same file with the
    /// same configuration and migration.
    /// </summary>
    public class RealmPlugin
    {
        #region Atributos

        static RealmPlugin _instance;
        RealmConfiguration _config;

        #endregion

        #region Propriedades

        public static RealmPlugin Instance =>
            _instance ?? (_instance = new RealmPlugin());

        #endregion

        #region Construtores

        private RealmPlugin()
        {
            _config = new RealmConfiguration("AppTalvaren.realm");

            // Raising this number makes Realm run MigrationCallback once with the stored version.
            // Each block below is guarded by "oldSchemaVersion < N", so an upgrade runs every
            // later block in order. For example, a file at version 19 runs the 20, 22 and 23
            // blocks.
            _config.SchemaVersion = 23;

            _config.MigrationCallback = delegate (Migration migration, ulong oldSchemaVersion)
              {
                  if (oldSchemaVersion < 1)
                  {
                      // Como o Realm apaga o scheme anterior, temos que setar todas as
                      // classes que não tem relacionamentos, para conseguir desloga-las caso tenha virado o ano
                      migration.NewRealm.RemoveAll<MaterialApoioModel>();
                      migration.NewRealm.RemoveAll<NoticiaModel>();
                      migration.NewRealm.RemoveAll<RecadoMensagemModel>();
                      migration.NewRealm.RemoveAll<RecadoChatModel>();
                      migration.NewRealm.RemoveAll<TurmaHorarioModel>();
                      migration.NewRealm.RemoveAll<MensalidadeModel>();
                      migration.NewRealm.RemoveAll<TimelineModel>();

                      var configuracao = migration.NewRealm.All<ConfiguracaoModel>().FirstOrDefault();

                      if (configuracao != null)
                      {
                          PerfilModel perfilSelecionado = configuracao.ObjPerfilSelecionado;

                          if (perfilSelecionado != null)
                          {
                              // Se o perfil selecionado atualmente existir na lista da nova migration
                              // removeremos todos os perfis que não correspondem a matricula atual e possuirem o mesmo cd do responsavel
                              // Isso eliminará todas as suas outras matriculas. Apenas aquela que está selecionada será mantida
                              // Após isso, fazemos uma varredura em todos os outros perfis, para preservar apenas 1 matricula
                              // para cada responsavel
                              List<int> responsaveisAdicionados = new List<int>();

                              // The query is copied to a list so that removing profiles inside the
                              // loop does not change the sequence being walked.
                              foreach (var perfil in migration.NewRealm.All<PerfilModel>().ToList())
                              {
                                  // For the selected person, only the profile with the selected
                                  // enrollment is kept. For every other person, the first profile
                                  // met is kept and the rest are removed. For example, if person P
                                  // has enrollments A (selected) and B, B is dropped, and if
                                  // person Q has two profiles, the second is dropped.
                                  if (perfilSelecionado.ObjPessoa.CdPessoa == perfil.ObjPessoa.CdPessoa)
                                  {
                                      if (perfilSelecionado.ObjMatriculaSelecionada.CdMatricula != perfil.ObjMatriculaSelecionada.CdMatricula)
                                          migration.NewRealm.Remove(perfil);
                                  }
                                  else
                                  {
                                      if (!responsaveisAdicionados.Contains(perfil.ObjPessoa.CdPessoa))
                                          responsaveisAdicionados.Add(perfil.ObjPessoa.CdPessoa);
                                      else
                                          migration.NewRealm.Remove(perfil);
                                  }
                              }
                          }
                      }
                  }

                  if (oldSchemaVersion < 2)
                  {
                      //Como mudaremos a forma que o token do dispositivo é gravado
                      //Faremos uma migração para adicionar registros novos na versão 2
                      //Para cada perfilmodel, teremos 1 registro PessoaTokenModel

                      var pessoaTokenModels = migration.NewRealm.All<PessoaTokenModel>().ToList();

                      // With no tokens stored, this whole block is skipped, including the cleanup
                      // at the end.
                      if (pessoaTokenModels.Count > 0)
                      {
                          // The device id and notification flag of the first token are applied to
                          // every responsible below.
                          string dsIdDispositivo = pessoaTokenModels.First().DsIdDispositivo;
                          bool snNotificacao = pessoaTokenModels.First().SnNotificacao;

                          //essa configuração não rodará mais, pois removemos o pessoaTokenModel na próxima migração
                          //caso no futuro haja o reaproveitamento da variavel "pessoaTokenModels", tomar cuidado
                          foreach (var item in pessoaTokenModels)
                          {
                              // Copies are keyed only by CdPessoa and leave ObjPessoa unset, so
                              // they survive the removal loop at the end of this block.
                              if (item.ObjPessoa != null)
                              {
                                  PessoaTokenModel pessoaToken = new PessoaTokenModel();
                                  pessoaToken.CdPessoa = item.ObjPessoa.CdPessoa;
                                  pessoaToken.DsIdDispositivo = item.DsIdDispositivo;
                                  pessoaToken.SnNotificacao = false;
                                  migration.NewRealm.Add(pessoaToken);
                              }
                          }

                          var perfisModel = migration.NewRealm.All<PessoaModel>().ToList();

                          if (perfisModel.Count > 0)
                          {
                              // Gives each distinct CdResponsavel value once.
                              var cdResponsaveis = perfisModel.GroupBy(p => p.CdResponsavel)
                                                              .Select(grp => grp.First().CdResponsavel)
                                                              .ToList();

                              foreach (int cdResponsavel in cdResponsaveis)
                              {
                                  //Caso todos os registros não tenham sincronizados, é capaz dessa função retornar null
                                  var pessoaToken = migration.NewRealm.All<PessoaTokenModel>().Where(pt => pt.CdPessoa == cdResponsavel).FirstOrDefault();

                                  // A responsible with no token gets a new one. An existing one,
                                  // including a copy made above, has its device id and flag
                                  // overwritten.
                                  if (pessoaToken == null)
                                  {
                                      pessoaToken = new PessoaTokenModel();
                                      pessoaToken.CdPessoa = cdResponsavel;
                                  }

                                  pessoaToken.DsIdDispositivo = dsIdDispositivo;
                                  pessoaToken.SnNotificacao = snNotificacao;
                                  migration.NewRealm.Add(pessoaToken);
                              }

                              // Vamos passar em todos os registros de PessoaTokenModel e remover todo registro que tiver a chave estrangeira ObjPessoa != null
                              // A partir de agora reservaremos as chaves estrangeiras para quando for usar ID's de aluno, que serao os cdMatricula
                              // Essa parte é so pra eliminar os tokens criados pelo for anterior, que associava o id do responsavel segundo a segunda implementação falha
                              foreach (var item in migration.NewRealm.All<PessoaTokenModel>().ToList())
                              {
                                  // Only tokens that still reference a PessoaModel are removed,
                                  // which means the original tokens. The copies and new records
                                  // made above stay.
                                  if (item.ObjPessoa != null)
                                      migration.NewRealm.Remove(item);
                              }
                          }
                      }

                  }

                  if (oldSchemaVersion < 3)
                  {
                      // Atualizando o objeto de ficha individual para a versão 3.86
                      // onde atribuiremos o valor como 'Cursando' em todos para
                      // {nescessário} desloga-los pois os dados podem ter mudado.
                      var fichaIndividualModels = migration.NewRealm.All<FichaIndividualModel>().ToList();

                      // Every record is set to false, not just the stale ones. Property changes
                      // made here are saved with the migration.
                      foreach (var item in fichaIndividualModels)
                      {
                          item.SnSituacaoMatricula = false;
                          migration.NewRealm.Add(item);
                      }
                  }

                  if (oldSchemaVersion < 4)
                  {
                      //Como o deserializer do realm ja seta o ID como 0 caso venha null, quebrava na hora de fazer navegação pelos modais
                      //com isso atualizamos todos os menus para gravar 0 caso venham como null
                      var menuModels = migration.NewRealm.All<MenuModel>().ToList();

                      foreach (var item in menuModels)
                      {
                          // Every menu gets 0, whatever value it held before.
                          item.CdMenu = 0;
                          migration.NewRealm.Add(item);
                      }
                  }

                  // No block exists between 4 and 19, so upgrades from versions 4 to 18 run only
                  // this block and the later ones.
                  if (oldSchemaVersion < 19)
                  {
                      //Na versão 3.91 mudamos a lógica de como estruturar as telas das minhas disciplinas do aluno
                      //temos que forçar todos deslogarem para atualizar os dados na nova estrutura ou vão ter que esperar 2 dias pela verificação normal 

                      var conversaModels = migration.NewRealm.All<RecadoChatModel>().ToList();
                      foreach (var item in conversaModels)
                      {
                          // Every conversation is marked active before the related tables below
                          // are cleared.
                          item.SnAtivo = true;
                          migration.NewRealm.Add(item);
                      }

                      // Também limpar as classes mexidas para figurar aula_aluno_13_03
                      migration.NewRealm.RemoveAll<DisciplinaModel>(); // NECESSÁRIO DESLOGAR
                      migration.NewRealm.RemoveAll<FiProvaModel>(); // NECESSÁRIO DESLOGAR
                      migration.NewRealm.RemoveAll<FichaIndividualModel>(); // NECESSÁRIO DESLOGAR
                      migration.NewRealm.RemoveAll<TurmaEtapaModel>(); // NECESSÁRIO DESLOGAR
                      migration.NewRealm.RemoveAll<MaterialApoioModel>(); // NECESSÁRIO DESLOGAR
                      migration.NewRealm.RemoveAll<MaterialArquivoModel>(); // NECESSÁRIO DESLOGAR
                      migration.NewRealm.RemoveAll<TurmaHorarioModel>(); // NECESSÁRIO DESLOGAR
                  }

                  if (oldSchemaVersion < 20)
                  {
                      // Antes de criar a coluna que indica se existe algum anexo no recado, 
                      // não sabíamos como ia funcionar o envio, se a gente mandava status ou se o próprio anexo 
                      // já tinha status. Com isso estávamos preparando para não deslogar ninguém, porém gastando memória
                      var conversaModels = migration.NewRealm.All<RecadoChatModel>().ToList();
                      foreach (var item in conversaModels)
                      {
                          // Every conversation is reset to "no attachment". The attachment state
                          // is rebuilt by the next sync.
                          item.SnAnexo = false;
                          migration.NewRealm.Add(item);
                      }

                      //Após ja termos certeza do funcionamento do envio  e recebimento da mensagem com anexo
                      //resolvemos deslogar todo mundo, pois esse campo sempre veio ao contrario, com isso a gente
                      //matava esses campos de anexo a todo sincronismo
                      var recadoMensagemModels = migration.NewRealm.All<RecadoMensagemModel>().ToList();
                      foreach (var item in recadoMensagemModels)
                      {
                          // All attachment fields of every message are cleared together so that no
                          // message keeps a title, file or download id without its flag.
                          item.SnAnexo = false;
                          item.NmTituloAnexo = null;
                          item.NmArquivoAnexo = null;
                          item.NrTamanhoAnexo = null;
                          item.IdDownload = null;
                          item.SnBaixado = false;
                          migration.NewRealm.Add(item);
                      }
                  }

                  if (oldSchemaVersion < 22)
                  {
                      // Deslogar, limpando tudo pois o csp mudou
                      migration.NewRealm.RemoveAll<AulaAlunoModel>();
                      migration.NewRealm.RemoveAll<AulaModel>();
                      migration.NewRealm.RemoveAll<AvaliacaoInstitucionalModel>();
                      migration.NewRealm.RemoveAll<DisciplinaAulaModel>();
                      migration.NewRealm.RemoveAll<DisciplinaBoletimModel>();
                      migration.NewRealm.RemoveAll<DisciplinaMaterialApoioModel>();
                      migration.NewRealm.RemoveAll<EtapaModel>();
                      migration.NewRealm.RemoveAll<FiProvaModel>();
                      migration.NewRealm.RemoveAll<FichaIndividualModel>();
                      migration.NewRealm.RemoveAll<MaterialApoioModel>();
                      migration.NewRealm.RemoveAll<MaterialApoioArquivoModel>();
                      migration.NewRealm.RemoveAll<MediaModel>();
                      migration.NewRealm.RemoveAll<ParecerDescritivoModel>();
                      migration.NewRealm.RemoveAll<ProvaModel>();

                      // Também deletamos a linha do tempo. Os que tinham 'Tipo' 26 e 119, 
                      // podem sumir do csp por conta de mudanças administrativas. Foi a
                      // forma mais segura para não causar nenhum problema de object reference
                      var itensDeleteLinhaTempo = migration.NewRealm.All<LinhaTempoModel>().ToList().Where(lt => lt.CdTurmaEtapa.HasValue).ToList();
                      foreach (var item in itensDeleteLinhaTempo)
                      {
                          migration.NewRealm.Remove(item);
                      }

                      var configuracao = migration.NewRealm.All<ConfiguracaoModel>().FirstOrDefault();

                      if (configuracao != null)
                      {
                          // A null last-sync date forces a full sync on the next run.
                          configuracao.DtUltimaSincronizacao = null; // NECESSÁRIO DESLOGAR
                          migration.NewRealm.Add(configuracao);
                      }

                      // Apagando o cache de imagens por causa da alteração da cidade do aluno
                      ApagarCacheImagens();
                  }

                  // Only the last-sync date is reset, which forces a full resync without scanning
                  // any table.
                  if (oldSchemaVersion < 23)
                  {
                      // Corrigindo o bug do calendário onde ele sempre pegava como mês anterior pela timezone
                      // Com isso a gente consegue evitar varrer a tabela. Importante deslogar pois o problema ocorria apenas
                      // no calendário do ano letivo.

                      var configuracao = migration.NewRealm.All<ConfiguracaoModel>().FirstOrDefault();

                      if (configuracao != null)
                      {
                          configuracao.DtUltimaSincronizacao = null; // NECESSÁRIO DESLOGAR
                          migration.NewRealm.Add(configuracao);
                      }

                  }
              };
        }

        private void ApagarCacheImagens()
        {
            // The call blocks until the cache is cleared, because the migration callback is
            // synchronous.
            ImageService.Instance.InvalidateCacheAsync(CacheType.All).Wait();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// The first call on an older file runs the migration. The returned Realm is disposable and
        /// is bound to the calling thread.
        /// </summary>
        public Realm GetRealm() => Realm.GetInstance(_config);

        #endregion

    }
}
