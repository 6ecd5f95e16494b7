// Stand-in for the school's server: the routes the app calls under /mobile/v3.0 (IRoboApi) plus the
// photo, logo, material-file and attachment URLs of AppConfig and the pages its links open,
// computed from seed.json beside it. Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5099
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var app = WebApplication.CreateBuilder(args).Build();
var dados = new Dados(Path.Combine(AppContext.BaseDirectory, "seed.json"));

// Every failure answers non-2xx with the body the app reads as RecebeRespostaErroDTOApi.
app.Use(async (c, proximo) =>
{
    try { await proximo(c); }
    catch (Exception e)
    {
        var erro = e as ErroApi;
        c.Response.StatusCode = erro?.Status ?? (e is JsonException || e is FormatException || e is InvalidOperationException ? 400 : 500);
        await Responder(c, new JsonObject { ["sucesso"] = false, ["mensagem"] = erro?.Message ?? "Requisição inválida." });
    }
});

const string v3 = "/mobile/v3.0";

app.MapPost(v3 + "/login", async c => await Responder(c, dados.Login(await Corpo(c))));
app.MapPost(v3 + "/sincronizacao", async c =>
    await Responder(c, dados.Sincronizar(await Corpo(c), c.Request.Query["ds_filtro"], c.Request.Query["dt_base"])));
app.MapPost(v3 + "/controle-conteudo", async c =>
    await Responder(c, dados.ControleConteudo(await Corpo(c), c.Request.Query["ds_filtro"])));
app.MapPost(v3 + "/visitante", async c => await Responder(c, dados.Visitante(Inteiro(c.Request.Query["cd_cliente"], "cd_cliente"))));
app.MapPost(v3 + "/recado", async c => await Responder(c, dados.Recado(await Corpo(c))));
app.MapGet(v3 + "/mensalidade-linha-digitavel/{cd:int}", async (HttpContext c, int cd) =>
    await Responder(c, new JsonObject { ["sucesso"] = true, ["ds_linha_digitavel"] = Documentos.LinhaDigitavel(dados, cd, true) }));
app.MapGet(v3 + "/mensalidade-download/{cd:int}", (int cd) => Results.File(Documentos.Boleto(dados, cd), "application/pdf", cd + ".pdf"));
app.MapGet(v3 + "/mensalidade-instrucao/{cd:int}", async (HttpContext c, int cd) =>
    await Responder(c, new JsonObject { ["sucesso"] = true, ["ds_instrucao"] = Documentos.Instrucao(dados, cd) }));
app.MapGet(v3 + "/data-hora", async c => await Responder(c, new JsonObject { ["sucesso"] = true, ["dt_servidor"] = Dados.Agora() }));
app.MapGet(v3 + "/link-recurso", async c =>
{
    var q = c.Request.Query;
    await Responder(c, dados.LinkRecurso(q["ds_tela"], Inteiro(q["cd_pessoa"], "cd_pessoa"),
        string.IsNullOrEmpty(q["cd_dependente"]) ? null : Inteiro(q["cd_dependente"], "cd_dependente"),
        string.IsNullOrEmpty(q["cd_app_perfil_menu_customizado"]) ? null : Inteiro(q["cd_app_perfil_menu_customizado"], "cd_app_perfil_menu_customizado")));
});

// Not called by the app: what the server stored of the device tokens (sn_notificacao per person), for checking.
app.MapGet("/tokens", async c => await Responder(c, dados.Tokens()));
app.MapGet("/foto-perfil/{cd:int}", (int cd) => Imagem(dados.Pessoa(cd) ?? throw new ErroApi(404, "Pessoa não encontrada."), cd));
app.MapGet("/foto-cliente/{cd:int}", (int cd) => Imagem(dados.Cliente(cd) ?? throw new ErroApi(404, "Instituição não encontrada."), cd + 7));
app.MapGet("/material-arquivo/{cd:int}", (int cd) =>
{
    var arquivo = dados.Lista("materiais_apoio_arquivos").FirstOrDefault(a => Dados.I(a, "cd_material_apoio_arquivo") == cd)
                  ?? throw new ErroApi(404, "Arquivo não encontrado.");
    var material = dados.Lista("materiais_apoio").FirstOrDefault(m => Dados.I(m, "cd_material_apoio") == Dados.I(arquivo, "cd_material_apoio"));
    return Documentos.Arquivo(Dados.S(arquivo, "ds_nome_arquivo"), Dados.S(material, "ds_titulo"), Dados.S(material, "me_descricao"));
});
app.MapGet("/anexo-recado/{cd:int}", (int cd) =>
{
    var recado = dados.Lista("recado_chats").SelectMany(r => r["recado_mensagens"].AsArray())
                     .FirstOrDefault(m => Dados.I(m, "cd_recado_robo") == cd && m["sn_anexo"]?.GetValue<bool>() == true)
                 ?? throw new ErroApi(404, "Anexo não encontrado.");
    return Documentos.Arquivo(Dados.S(recado, "nm_arquivo_anexo"), Dados.S(recado, "nm_titulo_anexo"), Dados.S(recado, "me_recado"));
});
app.MapGet("/imagem/{nome}", (string nome) => Results.File(Documentos.Bmp(nome.Sum(ch => ch)), "image/bmp"));
app.MapGet("/pagina/{tipo}/{cd:int}", (HttpContext c, string tipo, int cd) =>
    Results.Content(Paginas.Montar(dados, tipo, cd, c.Request.Query["cd_pessoa"]).Replace("{base}", Base(c)), "text/html; charset=utf-8"));

app.Run();

static IResult Imagem(JsonNode registro, int semente) => Results.File(Documentos.Bmp(semente), "image/bmp");

static string Base(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}";

// Links in the seed are written as {base}/...; they point at this server as the app reached it.
static async Task Responder(HttpContext c, JsonNode resposta)
{
    c.Response.ContentType = "application/json; charset=utf-8";
    await c.Response.WriteAsync(resposta.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }).Replace("{base}", Base(c)));
}

static async Task<JsonNode> Corpo(HttpContext c)
{
    using var leitor = new StreamReader(c.Request.Body, Encoding.UTF8);
    var texto = await leitor.ReadToEndAsync();
    return (string.IsNullOrWhiteSpace(texto) ? null : JsonNode.Parse(texto)) ?? throw new ErroApi(400, "O corpo da requisição não foi informado.");
}

static int Inteiro(string valor, string nome) =>
    int.TryParse(valor, out var i) ? i : throw new ErroApi(400, $"O parâmetro \"{nome}\" é inválido.");

class ErroApi : Exception
{
    public int Status { get; }
    public ErroApi(int status, string mensagem) : base(mensagem) { Status = status; }
}
