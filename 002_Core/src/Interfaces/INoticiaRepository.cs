/*
 * The readers return NoticiaModel items by id or as lists, Sincronizar takes the server's Noticia
 * list, and MarcarLido records a read for a person.
 */
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// News of a school, general or for one person.
    /// </summary>
    public interface INoticiaRepository
    {
        IList<NoticiaModel> CarregarDados();

        /// <summary>
        /// pessoaModel defaults to null, which asks for the school's general news.
        /// </summary>
        IList<NoticiaModel> CarregarDados(ClienteModel clienteModel, PessoaModel pessoaModel = null);

        NoticiaModel CarregarPorId(int id, PessoaModel pessoaModel = null);

        void MarcarLido(int id, PessoaModel pessoaModel);

        Task Sincronizar(IList<Noticia> noticias);
    }
}
