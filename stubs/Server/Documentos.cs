// Stand-in for the school's server: the documents it generates — the tuition slip's typeable line,
// the slip as a PDF, its instructions, files of materials and messages, and photos.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

static class Documentos
{
    #region Mensalidade

    /// <summary>
    /// The 47-digit typeable line of the slip (bank, currency 9, due-date factor, amount and the
    /// free field of the school's account), with its mod-10 and mod-11 check digits.
    /// </summary>
    public static string LinhaDigitavel(Dados dados, int cdMensalidade, bool recusarPaga)
    {
        var (mensalidade, conta) = Titulo(dados, cdMensalidade);
        if (recusarPaga && mensalidade["sn_pago"]?.GetValue<bool>() == true)
        {
            throw new ErroApi(409, "Esta mensalidade já foi paga.");
        }

        var vencimento = DateTimeOffset.Parse(Dados.S(mensalidade, "dt_vencimento"), CultureInfo.InvariantCulture).Date;
        var fator = (vencimento - new DateTime(1997, 10, 7)).Days;
        if (fator > 9999)
        {
            fator = (fator - 10000) % 9000 + 1000;
        }
        var banco = Dados.S(conta, "nr_banco");
        var livre = Dados.S(conta, "ds_agencia").PadLeft(4, '0') + Dados.S(conta, "ds_carteira").PadLeft(2, '0') +
                    cdMensalidade.ToString().PadLeft(11, '0') + Dados.S(conta, "ds_conta").PadLeft(7, '0') + "0";
        var valor = ((long)Math.Round(Valor(mensalidade) * 100)).ToString().PadLeft(10, '0');
        var dv = Modulo11(banco + "9" + fator.ToString("0000") + valor + livre);

        string Campo(string digitos) => digitos + Modulo10(digitos);
        var c1 = Campo(banco + "9" + livre.Substring(0, 5));
        var c2 = Campo(livre.Substring(5, 10));
        var c3 = Campo(livre.Substring(15, 10));
        return $"{c1[..5]}.{c1[5..]} {c2[..5]}.{c2[5..]} {c3[..5]}.{c3[5..]} {dv} {fator:0000}{valor}";
    }

    public static string Instrucao(Dados dados, int cdMensalidade)
    {
        var (mensalidade, conta) = Titulo(dados, cdMensalidade);
        var vencimento = DateTimeOffset.Parse(Dados.S(mensalidade, "dt_vencimento"), CultureInfo.InvariantCulture).Date;
        var multa = conta["vl_multa_percentual"].GetValue<double>();
        var juros = conta["vl_juros_mes_percentual"].GetValue<double>();
        var texto = $"Parcela {Dados.I(mensalidade, "nr_parcela")} de {Reais(Valor(mensalidade))}, vencimento em {vencimento:dd/MM/yyyy}. " +
                    $"Após o vencimento, cobrar multa de {Numero(multa)}% e juros de {Numero(juros)}% ao mês.";
        if (mensalidade["sn_pago"]?.GetValue<bool>() == true)
        {
            return texto + " Pagamento já recebido.";
        }
        var atraso = (DateTime.Today - vencimento).Days;
        if (atraso > 0)
        {
            var atualizado = Valor(mensalidade) * (1 + multa / 100 + juros / 100 / 30 * atraso);
            texto += $" Vencida há {atraso} dia(s): valor atualizado para hoje de {Reais(atualizado)}.";
        }
        return texto + (string.IsNullOrEmpty(Dados.S(mensalidade, "ds_link_pix")) ? "" : " Também pode ser paga com Pix pelo link da mensalidade.");
    }

    public static byte[] Boleto(Dados dados, int cdMensalidade)
    {
        var (mensalidade, conta) = Titulo(dados, cdMensalidade);
        var pessoa = dados.Pessoa(Dados.I(mensalidade, "cd_pessoa") ?? 0);
        var pago = mensalidade["sn_pago"]?.GetValue<bool>() == true;
        return Pdf("Boleto de mensalidade" + (pago ? " (PAGO)" : ""), new[]
        {
            $"Beneficiário: {Dados.S(conta, "ds_beneficiario")} - {Dados.S(conta, "ds_banco")} ({Dados.S(conta, "nr_banco")})",
            $"Agência/Conta: {Dados.S(conta, "ds_agencia")} / {Dados.S(conta, "ds_conta")}",
            $"Aluno: {Dados.S(pessoa, "ds_nome")}",
            $"Descrição: {Dados.S(mensalidade, "ds_descricao")}",
            $"Nosso número: {cdMensalidade.ToString().PadLeft(11, '0')}",
            $"Linha digitável: {LinhaDigitavel(dados, cdMensalidade, false)}",
            Instrucao(dados, cdMensalidade)
        });
    }

    static (JsonNode mensalidade, JsonNode conta) Titulo(Dados dados, int cdMensalidade)
    {
        var mensalidade = dados.Mensalidade(cdMensalidade);
        var cdCliente = Dados.I(dados.Pessoa(Dados.I(mensalidade, "cd_pessoa") ?? 0), "cd_cliente");
        var conta = dados.Lista("contas_boleto").FirstOrDefault(c => Dados.I(c, "cd_cliente") == cdCliente)
                    ?? throw new ErroApi(404, "A instituição não tem conta para boletos.");
        return (mensalidade, conta);
    }

    static double Valor(JsonNode mensalidade) => mensalidade["vl_mensalidade"].GetValue<double>();

    static string Numero(double v) => v.ToString("#,##0.00", CultureInfo.InvariantCulture).Replace(",", "_").Replace(".", ",").Replace("_", ".");

    static string Reais(double v) => "R$ " + Numero(v);

    static int Modulo10(string digitos)
    {
        int soma = 0, peso = 2;
        foreach (var d in digitos.Reverse())
        {
            var produto = (d - '0') * peso;
            soma += produto / 10 + produto % 10;
            peso = peso == 2 ? 1 : 2;
        }
        return (10 - soma % 10) % 10;
    }

    static int Modulo11(string digitos)
    {
        int soma = 0, peso = 2;
        foreach (var d in digitos.Reverse())
        {
            soma += (d - '0') * peso;
            peso = peso == 9 ? 2 : peso + 1;
        }
        var dv = 11 - soma % 11;
        return dv == 0 || dv == 10 || dv == 11 ? 1 : dv;
    }

    #endregion

    #region Arquivos

    /// <summary>
    /// A file named in the data: a PDF when the name ends in .pdf, plain text otherwise.
    /// </summary>
    public static IResult Arquivo(string nome, string titulo, string descricao)
    {
        nome ??= "arquivo.txt";
        return nome.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)
            ? Results.File(Pdf(titulo ?? nome, new[] { descricao ?? "" }), "application/pdf", nome)
            : Results.File(Encoding.UTF8.GetBytes($"{titulo}\n\n{descricao}\n"), "text/plain; charset=utf-8", nome);
    }

    /// <summary>
    /// A one-page PDF with a title and lines of text (Helvetica, WinAnsi), with a correct xref.
    /// </summary>
    public static byte[] Pdf(string titulo, IEnumerable<string> linhas)
    {
        static string Texto(string s) => "(" + s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ")";
        var conteudo = new StringBuilder($"BT /F1 16 Tf 50 790 Td {Texto(titulo)} Tj /F1 10 Tf");
        foreach (var linha in linhas.SelectMany(l => Quebrar(l, 95)))
        {
            conteudo.Append($" 0 -18 Td {Texto(linha)} Tj");
        }
        conteudo.Append(" ET");
        var fluxo = Encoding.Latin1.GetBytes(conteudo.ToString());

        var objetos = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            $"<< /Length {fluxo.Length} >>\nstream\n"
        };
        var saida = new MemoryStream();
        void Escrever(string s) { var b = Encoding.Latin1.GetBytes(s); saida.Write(b, 0, b.Length); }
        var posicoes = new List<long>();
        Escrever("%PDF-1.4\n");
        for (var i = 0; i < objetos.Length; i++)
        {
            posicoes.Add(saida.Position);
            Escrever($"{i + 1} 0 obj\n{objetos[i]}");
            if (i == objetos.Length - 1)
            {
                saida.Write(fluxo, 0, fluxo.Length);
                Escrever("\nendstream");
            }
            Escrever("\nendobj\n");
        }
        var xref = saida.Position;
        Escrever($"xref\n0 {objetos.Length + 1}\n0000000000 65535 f \n");
        foreach (var p in posicoes)
        {
            Escrever($"{p:0000000000} 00000 n \n");
        }
        Escrever($"trailer\n<< /Size {objetos.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return saida.ToArray();
    }

    static IEnumerable<string> Quebrar(string texto, int largura)
    {
        var linha = "";
        foreach (var palavra in texto.Split(' '))
        {
            if (linha.Length + palavra.Length + 1 > largura && linha.Length > 0)
            {
                yield return linha;
                linha = "";
            }
            linha = linha.Length == 0 ? palavra : linha + " " + palavra;
        }
        yield return linha;
    }

    /// <summary>
    /// A 64x64 24-bit BMP whose colours come from the seed number, so each person, school or image
    /// name has its own picture.
    /// </summary>
    public static byte[] Bmp(int semente)
    {
        const int lado = 64, linha = lado * 3, tamanho = 54 + linha * lado;
        var b = new byte[tamanho];
        void Int(int pos, int v) => BitConverter.GetBytes(v).CopyTo(b, pos);
        b[0] = (byte)'B'; b[1] = (byte)'M';
        Int(2, tamanho); Int(10, 54); Int(14, 40); Int(18, lado); Int(22, lado);
        b[26] = 1; b[28] = 24; Int(34, linha * lado);
        var cor = new[] { (byte)(semente * 67 % 200 + 40), (byte)(semente * 131 % 200 + 40), (byte)(semente * 29 % 200 + 40) };
        for (var y = 0; y < lado; y++)
        {
            for (var x = 0; x < lado; x++)
            {
                var claro = (x - 32) * (x - 32) + (y - 26) * (y - 26) < 150 || (y < 20 && Math.Abs(x - 32) < 24);
                for (var c = 0; c < 3; c++)
                {
                    b[54 + y * linha + x * 3 + c] = claro ? (byte)235 : cor[c];
                }
            }
        }
        return b;
    }

    #endregion
}
