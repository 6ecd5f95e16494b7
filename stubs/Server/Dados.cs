// Stand-in for the school's server: its data. seed.json holds the school's records already in the
// JSON shape the app reads; this class picks and derives them per person, and keeps what the app
// posts (device tokens, read receipts, replies to messages) for the next answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

class Dados
{
    /// <summary>
    /// The lists of a sync reply, in the order the app saves them.
    /// </summary>
    static readonly string[] Listas =
    {
        "controle_conteudos_sincronizados", "parametros_app", "clientes", "parametros_cliente", "pessoas", "cursos",
        "turmas", "matriculas", "menus", "mensalidades", "recado_categorias", "recado_origens_destinos", "recado_chats",
        "noticias", "avaliacoes_institucionais", "linha_tempo", "etapas", "disciplinas_boletim", "disciplinas_aula",
        "disciplinas_material_apoio", "provas", "medias", "parecer_descritivo", "aulas", "materiais_apoio",
        "materiais_apoio_arquivos", "horarios", "cantina_saldos", "cantina_extratos_consumo", "rotinas", "tarefas",
        "menus_customizados"
    };

    static readonly string[] ListasVisitante = { "parametros_app", "parametros_cliente", "clientes", "cursos", "menus", "noticias", "linha_tempo" };

    readonly JsonObject _seed;
    readonly object _trava = new object();
    readonly Dictionary<string, JsonObject> _tokens = new Dictionary<string, JsonObject>();
    // Read receipts by "cd_chave:cd_conteudo:cd_aluno", holding dt_recebido / dt_lido.
    readonly Dictionary<string, JsonObject> _recibos = new Dictionary<string, JsonObject>();
    int _proximoRecado;

    /// <summary>
    /// Dates in the seed are written relative to today ({d-5}, {d+10}) and years to the current one
    /// ({ano}, {ano-1}), so due dates, terms and survey windows stay meaningful whenever it runs.
    /// </summary>
    public Dados(string arquivo)
    {
        var hoje = DateTime.Today;
        var texto = Regex.Replace(File.ReadAllText(arquivo), @"\{(d|ano)([+-]\d+)?\}", m =>
        {
            var n = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
            return m.Groups[1].Value == "d" ? hoje.AddDays(n).ToString("yyyy-MM-dd") : (hoje.Year + n).ToString();
        });
        _seed = JsonNode.Parse(texto).AsObject();
        _proximoRecado = Lista("recado_chats").SelectMany(c => c["recado_mensagens"].AsArray()).Max(m => I(m, "cd_recado_robo") ?? 0) + 1;
    }

    public static string Agora() => DateTimeOffset.Now.ToString("yyyy-MM-dd'T'HH:mm:sszzz");
    public static int? I(JsonNode n, string campo) => n?[campo] is JsonValue v && v.TryGetValue<int>(out var i) ? i : (int?)null;
    public static string S(JsonNode n, string campo) => n?[campo] is JsonValue v && v.TryGetValue<string>(out var s) ? s : null;
    public IEnumerable<JsonNode> Lista(string nome) => _seed[nome]?.AsArray() ?? new JsonArray();
    public JsonNode Pessoa(int cd) => Lista("pessoas").FirstOrDefault(p => I(p, "cd_pessoa") == cd);
    public JsonNode Cliente(int cd) => Lista("clientes").FirstOrDefault(p => I(p, "cd_cliente") == cd);

    public JsonNode Mensalidade(int cd) =>
        Lista("mensalidades").FirstOrDefault(m => I(m, "cd_mensalidade") == cd) ?? throw new ErroApi(404, "Mensalidade não encontrada.");

    #region Rotas

    /// <summary>
    /// The password may come as typed or as its md5 (lower-case hex). A guardian gets the family
    /// (their dependents and themselves); anyone else only themselves. People with an enrolment come
    /// first, since the app selects the profile of the first person.
    /// </summary>
    public JsonNode Login(JsonNode corpo)
    {
        var senha = S(corpo, "ds_senha") ?? "";
        var conta = Lista("logins").FirstOrDefault(l =>
            S(l, "ds_login")?.Equals(S(corpo, "ds_login")?.Trim(), StringComparison.OrdinalIgnoreCase) == true &&
            I(l, "cd_cliente").ToString() == S(corpo, "cd_cliente")?.Trim() &&
            (S(l, "ds_senha") == senha || Md5(S(l, "ds_senha")) == senha.ToLowerInvariant()));
        if (conta == null)
        {
            throw new ErroApi(401, "Usuário, senha ou instituição inválidos.");
        }

        var cdPessoa = I(conta, "cd_pessoa").Value;
        var pessoas = I(Pessoa(cdPessoa), "cd_responsavel") == cdPessoa
            ? Lista("pessoas").Where(p => I(p, "cd_responsavel") == cdPessoa).Select(p => I(p, "cd_pessoa").Value).ToList()
            : new List<int> { cdPessoa };
        var ordem = pessoas.OrderBy(p => Lista("matriculas").Any(m => I(m, "cd_pessoa") == p) ? 0 : 1).ThenBy(p => p).ToList();

        lock (_trava)
        {
            return Resposta(Resultado(ordem, new List<string>()));
        }
    }

    public JsonNode Sincronizar(JsonNode corpo, string dsFiltro, string dtBase)
    {
        if (!string.IsNullOrEmpty(dtBase) && !DateTime.TryParseExact(dtBase, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
        {
            throw new ErroApi(400, "O parâmetro \"dt_base\" é inválido.");
        }

        var pessoas = Filtro(dsFiltro);
        lock (_trava)
        {
            foreach (var token in corpo["tokens"]?.AsArray() ?? new JsonArray())
            {
                _tokens[$"{I(token, "cd_pessoa")}|{S(token, "ds_id_dispositivo")}"] = token.DeepClone().AsObject();
            }
            return Resposta(Resultado(pessoas, Recibos(corpo)));
        }
    }

    /// <summary>The device tokens the app has sent, as stored (nothing in the app reads them back).</summary>
    public JsonNode Tokens()
    {
        lock (_trava)
        {
            return new JsonArray(_tokens.Values.Select(t => t.DeepClone()).ToArray());
        }
    }

    public JsonNode ControleConteudo(JsonNode corpo, string dsFiltro)
    {
        Filtro(dsFiltro);
        lock (_trava)
        {
            var ids = new JsonArray(Recibos(corpo).Select(id => (JsonNode)new JsonObject { ["id"] = id }).ToArray());
            return Resposta(new JsonObject { ["dt_sincronizacao"] = Agora(), ["controle_conteudos_sincronizados"] = ids });
        }
    }

    /// <summary>
    /// Public data of a school: its parameters, courses, the visitor menus and the news and
    /// timeline items addressed to no one in particular.
    /// </summary>
    public JsonNode Visitante(int cdCliente)
    {
        if (Cliente(cdCliente) == null)
        {
            throw new ErroApi(404, "Instituição não encontrada.");
        }

        var resultado = new JsonObject { ["dt_sincronizacao"] = Agora() };
        foreach (var nome in Listas)
        {
            var itens = !ListasVisitante.Contains(nome) ? Enumerable.Empty<JsonNode>()
                : nome == "menus" ? Lista("menus_visitante")
                : Lista(nome).Where(r => (I(r, "cd_cliente") ?? cdCliente) == cdCliente && I(r, "cd_pessoa") == null);
            resultado[nome] = new JsonArray(itens.Select(r => r.DeepClone()).ToArray());
        }
        return Resposta(resultado);
    }

    /// <summary>
    /// A reply from the app goes into the conversation of its two people (the groups may come
    /// swapped) and comes back in the next sync as a message sent from the phone.
    /// </summary>
    public JsonNode Recado(JsonNode corpo)
    {
        var origem = I(corpo, "cd_pessoa");
        var destino = I(corpo["arrPessoas"]?.AsArray().FirstOrDefault(), "cd_pessoa");
        var grupos = new[] { I(corpo, "cd_grupo_origem"), I(corpo, "cd_grupo_destino") }.OrderBy(g => g);
        if (string.IsNullOrWhiteSpace(S(corpo, "me_recado")) || string.IsNullOrEmpty(S(corpo, "cd_recado_origem")))
        {
            throw new ErroApi(400, "O recado não foi informado.");
        }

        lock (_trava)
        {
            var chat = Lista("recado_chats").FirstOrDefault(c =>
                I(c, "cd_pessoa_origem_resposta") == origem && I(c, "cd_pessoa_destino_resposta") == destino &&
                new[] { I(c, "cd_grupo_origem_resposta"), I(c, "cd_grupo_destino_resposta") }.OrderBy(g => g).SequenceEqual(grupos) &&
                I(Lista("recado_origens_destinos").FirstOrDefault(od => I(od, "cd_origem_destino") == I(c, "cd_origem_destino")), "cd_cliente") == I(corpo, "cd_cliente"))
                ?? throw new ErroApi(404, "A conversa do recado não foi encontrada.");
            var mensagens = chat["recado_mensagens"].AsArray();
            var categoria = Lista("recado_categorias").FirstOrDefault(c => I(c, "cd_categoria_origem") == I(corpo, "cd_categoria_origem") && I(c, "cd_cliente") == I(corpo, "cd_cliente"));
            var dtRecado = DateTime.TryParseExact(S(corpo, "dt_recado"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dt)
                ? new DateTimeOffset(dt, TimeZoneInfo.Local.GetUtcOffset(dt)).ToString("yyyy-MM-dd'T'HH:mm:sszzz") : Agora();

            mensagens.Add(new JsonObject
            {
                ["cd_recado_robo"] = _proximoRecado++,
                ["cd_pessoa_origem"] = origem,
                ["cd_pessoa_destino"] = destino,
                ["dt_recado"] = dtRecado,
                ["ds_titulo"] = S(corpo, "ds_titulo"),
                ["me_recado"] = S(corpo, "me_recado"),
                ["sn_solicita_confirmacao"] = corpo["sn_solicita_confirmacao"]?.GetValue<bool>() ?? false,
                ["dt_prazo_autorizacao"] = null,
                ["cd_categoria"] = I(categoria, "cd_categoria") ?? I(mensagens.LastOrDefault(), "cd_categoria"),
                ["sn_ativo"] = true,
                ["dt_recebido"] = null,
                ["dt_lido"] = null,
                ["cd_responsavel"] = origem,
                ["nr_tipo"] = 1,
                ["sn_mobile"] = true,
                ["cd_recado_origem"] = S(corpo, "cd_recado_origem"),
                ["sn_anexo"] = false,
                ["nm_titulo_anexo"] = null,
                ["nm_arquivo_anexo"] = null,
                ["nr_tamanho_anexo"] = null
            });
            chat["dt_recado"] = dtRecado;
            chat["me_recado"] = S(corpo, "me_recado");
        }
        return new JsonObject { ["sucesso"] = true };
    }

    /// <summary>
    /// Pages this server renders; the person is the dependent when one is given.
    /// </summary>
    public JsonNode LinkRecurso(string dsTela, int cdPessoa, int? cdDependente, int? cdMenuCustomizado)
    {
        if (Pessoa(cdPessoa) == null)
        {
            throw new ErroApi(404, "Pessoa não encontrada.");
        }
        var alvo = cdDependente ?? cdPessoa;
        if (I(Pessoa(alvo), "cd_responsavel") is not int responsavel || (responsavel != cdPessoa && alvo != cdPessoa))
        {
            throw new ErroApi(403, "O aluno informado não pertence ao responsável.");
        }

        string link;
        switch (dsTela)
        {
            case "GALERIA_FOTO": link = $"{{base}}/pagina/galeria-foto/{alvo}"; break;
            case "TERMINAL_ACESSO": link = $"{{base}}/pagina/terminal-acesso/{alvo}"; break;
            case "PARECER_DESCRITIVO": link = $"{{base}}/pagina/parecer-descritivo/{alvo}"; break;
            case "MENU_CUSTOMIZADO":
                if (!Lista("menus_customizados").Any(m => I(m, "cd_app_perfil_menu_customizado") == cdMenuCustomizado))
                {
                    throw new ErroApi(404, "Menu não encontrado.");
                }
                link = $"{{base}}/pagina/menu-customizado/{cdMenuCustomizado}?cd_pessoa={alvo}";
                break;
            default: throw new ErroApi(404, "Recurso não encontrado.");
        }
        return new JsonObject { ["sucesso"] = true, ["ds_link"] = link, ["ds_url_login_automatico_app"] = null };
    }

    #endregion

    #region Montagem da resposta

    static JsonObject Resposta(JsonObject resultado) => new JsonObject { ["sucesso"] = true, ["resultado"] = resultado };

    /// <summary>
    /// ds_filtro = "resp|pessoa:pessoa,resp|pessoa"; every person must belong to the guardian.
    /// </summary>
    List<int> Filtro(string dsFiltro)
    {
        var pessoas = new List<int>();
        foreach (var grupo in (dsFiltro ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            var partes = grupo.Split('|');
            if (partes.Length != 2 || !int.TryParse(partes[0], out var responsavel))
            {
                throw new ErroApi(400, "O filtro de sincronização é inválido.");
            }
            foreach (var texto in partes[1].Split(':', StringSplitOptions.RemoveEmptyEntries))
            {
                if (!int.TryParse(texto, out var cd) || I(Pessoa(cd), "cd_responsavel") != responsavel)
                {
                    throw new ErroApi(403, "O filtro de sincronização tem pessoas que não pertencem ao responsável.");
                }
                pessoas.Add(cd);
            }
        }
        return pessoas.Count > 0 ? pessoas : throw new ErroApi(400, "O filtro de sincronização não foi informado.");
    }

    /// <summary>
    /// Keeps each posted receipt and returns the ids, so the app stops resending them.
    /// </summary>
    List<string> Recibos(JsonNode corpo)
    {
        var ids = new List<string>();
        foreach (var controle in corpo["controle_conteudos"]?.AsArray() ?? new JsonArray())
        {
            var chave = $"{I(controle, "cd_chave")}:{I(controle, "cd_conteudo")}:{I(controle, "cd_aluno")}";
            if (!_recibos.TryGetValue(chave, out var recibo))
            {
                _recibos[chave] = recibo = new JsonObject();
            }
            foreach (var campo in new[] { "dt_recebido", "dt_lido" })
            {
                if (S(controle, campo) != null && recibo[campo] == null)
                {
                    recibo[campo] = S(controle, campo);
                }
            }
            ids.Add(S(controle, "id"));
        }
        return ids;
    }

    /// <summary>
    /// Everything of the given people. A record belongs by its most specific key: person (or the
    /// person who answers a conversation), enrolment, class, school. Menus of the seed without a
    /// class apply to every class of the people; school-wide news goes to each person.
    /// </summary>
    JsonObject Resultado(List<int> pessoas, List<string> recibosSincronizados)
    {
        var clientes = pessoas.Select(p => I(Pessoa(p), "cd_cliente")).ToHashSet();
        var matriculas = Lista("matriculas").Where(m => pessoas.Contains(I(m, "cd_pessoa") ?? 0)).ToList();
        var cdMatriculas = matriculas.Select(m => I(m, "cd_matricula")).ToHashSet();
        var turmas = matriculas.Select(m => I(m, "cd_turma")).Distinct().ToList();

        bool Pertence(JsonNode r) =>
            I(r, "cd_pessoa") is int p ? pessoas.Contains(p)
            : I(r, "cd_pessoa_origem_resposta") is int o ? pessoas.Contains(o)
            : I(r, "cd_matricula") is int m ? cdMatriculas.Contains(m)
            : I(r, "cd_turma") is int t ? turmas.Contains(t)
            : I(r, "cd_cliente") is int c ? clientes.Contains(c)
            : true;

        var resultado = new JsonObject { ["dt_sincronizacao"] = Agora() };
        foreach (var nome in Listas)
        {
            IEnumerable<JsonNode> itens;
            switch (nome)
            {
                case "controle_conteudos_sincronizados":
                    itens = recibosSincronizados.Select(id => new JsonObject { ["id"] = id });
                    break;
                case "pessoas":
                    itens = pessoas.Select(p => Pessoa(p).DeepClone());
                    break;
                case "menus":
                    itens = turmas.SelectMany(t => Lista("menus").Where(m => (I(m, "cd_turma") ?? t) == t)
                        .Select(m => { var menu = m.DeepClone(); menu["cd_turma"] = t; return menu; }));
                    break;
                case "noticias":
                    itens = Lista(nome).Where(n => clientes.Contains(I(n, "cd_cliente"))).SelectMany(n =>
                        I(n, "cd_pessoa") is int p ? (pessoas.Contains(p) ? new[] { n.DeepClone() } : new JsonNode[0])
                        : pessoas.Select(cd => { var noticia = n.DeepClone(); noticia["cd_pessoa"] = cd; return noticia; }));
                    break;
                default:
                    itens = Lista(nome).Where(Pertence).Select(r => r.DeepClone());
                    break;
            }
            var lista = new JsonArray(itens.ToArray());
            AplicarRecibos(nome, lista);
            resultado[nome] = lista;
        }
        return resultado;
    }

    /// <summary>
    /// Echoes stored receipts on the content they name; which list and field each cd_chave names
    /// is in the seed (chaves_controle_conteudo).
    /// </summary>
    void AplicarRecibos(string nome, JsonArray lista)
    {
        foreach (var chave in Lista("chaves_controle_conteudo").Where(c => S(c, "lista") == nome))
        {
            var registros = S(chave, "sublista") is string sub ? lista.SelectMany(r => r[sub].AsArray()) : lista;
            foreach (var registro in registros)
            {
                var id = $"{I(chave, "cd_chave")}:{I(registro, S(chave, "campo"))}:{I(registro, S(chave, "campo_aluno") ?? "cd_pessoa") ?? 0}";
                if (!_recibos.TryGetValue(id, out var recibo))
                {
                    continue;
                }
                foreach (var campo in new[] { "dt_recebido", "dt_lido" })
                {
                    if (recibo[campo] != null && registro[campo] == null)
                    {
                        registro[campo] = recibo[campo].DeepClone();
                    }
                }
            }
        }
    }

    static string Md5(string texto) =>
        Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(texto ?? ""))).ToLowerInvariant();

    #endregion
}
