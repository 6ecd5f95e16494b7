// Stand-in for the school's server: the web pages its links open in the app (photo gallery, access
// terminal, descriptive report, custom menu, course, survey, Pix payment, support material),
// rendered from the seed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

static class Paginas
{
    public static string Montar(Dados dados, string tipo, int cd, string cdPessoa)
    {
        string T(JsonNode n, string campo) => WebUtility.HtmlEncode(Dados.S(n, campo) ?? Dados.I(n, campo)?.ToString() ?? "");
        JsonNode Um(string lista, string campo) =>
            dados.Lista(lista).FirstOrDefault(r => Dados.I(r, campo) == cd) ?? throw new ErroApi(404, "Página não encontrada.");
        IEnumerable<JsonNode> DaPessoa(string lista) => dados.Lista(lista).Where(r => Dados.I(r, "cd_pessoa") == cd);
        JsonNode Pessoa() => dados.Pessoa(cd) ?? throw new ErroApi(404, "Pessoa não encontrada.");

        switch (tipo)
        {
            case "galeria-foto":
            {
                var pessoa = Pessoa();
                var turmas = DaPessoa("matriculas").Select(m => Dados.I(m, "cd_turma")).ToList();
                var albuns = dados.Lista("galeria_fotos").Where(g => turmas.Contains(Dados.I(g, "cd_turma")));
                return Html("Galeria de fotos - " + T(pessoa, "ds_nome"), string.Concat(albuns.Select(a =>
                    $"<h2>{T(a, "ds_album")}</h2><p>" + string.Concat(a["fotos"].AsArray().Select(f => $"<img src=\"{WebUtility.HtmlEncode(f.GetValue<string>())}\" width=\"160\"> ")) + "</p>")));
            }
            case "terminal-acesso":
            {
                var pessoa = Pessoa();
                var acessos = DaPessoa("terminal_acessos").OrderByDescending(a => Dados.S(a, "dt_acesso"));
                return Html("Terminal de acesso - " + T(pessoa, "ds_nome"), "<table>" + string.Concat(acessos.Select(a =>
                    $"<tr><td>{WebUtility.HtmlEncode(DateTimeOffset.Parse(Dados.S(a, "dt_acesso")).ToString("dd/MM/yyyy HH:mm"))}</td><td>{T(a, "ds_evento")}</td><td>{T(a, "ds_local")}</td></tr>")) + "</table>");
            }
            case "parecer-descritivo":
            {
                var pessoa = Pessoa();
                var pareceres = DaPessoa("parecer_descritivo").Where(p => p["sn_ativo"]?.GetValue<bool>() == true)
                    .OrderBy(p => Dados.I(p, "nr_etapa")).ThenBy(p => Dados.I(p, "nr_ordem"));
                return Html("Parecer descritivo - " + T(pessoa, "ds_nome"), string.Concat(pareceres.Select(p =>
                    $"<h2>{T(p, "ds_titulo")}</h2><p>{T(p, "ds_descricao")}</p>")));
            }
            case "menu-customizado":
            {
                var menu = Um("menus_customizados", "cd_app_perfil_menu_customizado");
                var pessoa = int.TryParse(cdPessoa, out var p) ? dados.Pessoa(p) : null;
                var turma = dados.Lista("turmas").FirstOrDefault(t => Dados.I(t, "cd_turma") == Dados.I(menu, "cd_turma"));
                return Html(T(menu, "ds_menu"), $"<p>Turma: {T(turma, "ds_descricao")}</p><p>Aluno: {T(pessoa, "ds_nome")}</p>");
            }
            case "curso":
            {
                var curso = Um("cursos", "cd_curso");
                return Html(T(curso, "ds_curso"), $"<p>{T(curso, "ds_grau")}</p><img src=\"{T(curso, "ds_link_imagem")}\" width=\"240\">");
            }
            case "avaliacao":
            {
                var avaliacao = Um("avaliacoes_institucionais", "cd_avaliacao");
                return Html(T(avaliacao, "ds_avaliacao"), $"<p>Prazo: {WebUtility.HtmlEncode(DateTimeOffset.Parse(Dados.S(avaliacao, "dt_fim")).ToString("dd/MM/yyyy"))}</p>" +
                    "<p>Como você avalia a escola? <select><option>Ótima</option><option>Boa</option><option>Regular</option></select></p>");
            }
            case "pix":
            {
                var mensalidade = dados.Mensalidade(cd);
                var conta = dados.Lista("contas_boleto").FirstOrDefault();
                return Html("Pagamento com Pix", $"<p>{T(mensalidade, "ds_descricao")}</p><p>Valor: R$ {mensalidade["vl_mensalidade"].GetValue<double>():0.00}</p>" +
                    $"<p>Chave Pix: {T(conta, "ds_chave_pix")}</p><p>Identificador: {cd.ToString().PadLeft(11, '0')}</p>");
            }
            case "material":
            {
                var material = Um("materiais_apoio", "cd_material_apoio");
                return Html(T(material, "ds_titulo"), $"<p>{T(material, "me_descricao")}</p><p>Professor(a): {T(material, "ds_professor")}</p>");
            }
            default:
                throw new ErroApi(404, "Página não encontrada.");
        }
    }

    static string Html(string titulo, string corpo) =>
        $"<!DOCTYPE html><html lang=\"pt-BR\"><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\"><title>{titulo}</title></head><body><h1>{titulo}</h1>{corpo}</body></html>";
}
