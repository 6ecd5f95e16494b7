/*
 * Loads one news item for the detail page from the navigation parameters and marks it as read.
 * CD_NOTICIA is required. CD_PESSOA is optional and selects the person for whom the item is
 * loaded. NoticiaViewModel.SelecionaItem fills both keys.
 */
using Core.DTOs;
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.Generic;

namespace Core.ViewModels
{
    public class NoticiaDetalheViewModel : BaseViewModel
    {
        private readonly INoticiaRepository _noticia;
        private readonly IPessoaRepository _pessoa;

        public const string CD_NOTICIA = "cd_noticia";
        public const string CD_PESSOA = "cd_pessoa";

        private NoticiaModel _noticiaModel;
        public NoticiaModel Noticia
        {
            get { return _noticiaModel; }
            // Private setter; only Init assigns this property.
            private set { if (Equals(_noticiaModel, value)) { return; } _noticiaModel = value; OnPropertyChanged(nameof(Noticia)); }
        }

        public NoticiaDetalheViewModel(INoticiaRepository noticia, IPessoaRepository pessoa)
        {
            _noticia = noticia;
            _pessoa = pessoa;
        }

        public override void Init(Dictionary<string, string> parametros)
        {
            if (!parametros.ContainsKey(CD_NOTICIA))
            {
                return;
            }

            // Non-numeric text makes Convert.ToInt32 throw FormatException.
            int? cdNoticia = Convert.ToInt32(parametros[CD_NOTICIA]);
            if (!cdNoticia.HasValue)
            {
                return;
            }

            PessoaModel aluno = null;
            if (parametros.ContainsKey(CD_PESSOA))
            {
                int? codigoPessoa = Convert.ToInt32(parametros[CD_PESSOA]);
                if (codigoPessoa.HasValue)
                {
                    // When the key is absent, aluno stays null and is passed to CarregarPorId as
                    // null.
                    aluno = _pessoa.CarregaPorId(codigoPessoa.Value);
                }
            }

            Noticia = _noticia.CarregarPorId(cdNoticia.Value, aluno);

            // An item with no person is shown but never marked as read.
            if (Noticia == null || Noticia.ObjPessoa == null)
            {
                return;
            }

            // An item that is already read is not written again.
            if (!Noticia.SnLido)
            {
                _noticia.MarcarLido(Noticia.CdNoticia, Noticia.ObjPessoa);
            }
        }
    }
}
