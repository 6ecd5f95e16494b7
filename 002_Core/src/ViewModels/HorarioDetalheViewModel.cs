/*
 * Loads one schedule entry for display from navigation parameters. Init stores the dictionary,
 * reads a person code, a schedule code and a semester string from it, and queries the repository
 * only when all three are present. The result is published through Horario, whose setter goes
 * through Set.
 */
using System;
using System.Collections.Generic;
using Core.Extensions;
using Core.Interfaces;
using Core.Models;

namespace Core.ViewModels
{
    public class HorarioDetalheViewModel : BaseViewModel
    {
        private readonly IHorarioRepository _horario;

        private Dictionary<string, string> _parametros;

        public const string CODIGO_PESSOA = "CODIGO_PESSOA";

        public const string CODIGO_ANOSEMESTRE = "CODIGO_ANOSEMESTRE";

        public const string CODIGO_HORARIO = "CODIGO_HORARIO";

        private int? _cdPessoa;

        private int? _cdHorario;

        private string _dsAnosemestre;

        private HorarioModel _horarioModel;
        public HorarioModel Horario
        {
            get => _horarioModel;
            private set => Set(ref _horarioModel, value);
        }

        public HorarioDetalheViewModel(IHorarioRepository horario)
        {
            _horario = horario;
        }

        /// <summary>
        /// The dictionary must be stored before CarregarParametros reads it, and CarregarDados
        /// relies on the fields that step fills in.
        /// </summary>
        public override void Init(Dictionary<string, string> parametros)
        {
            _parametros = parametros;

            CarregarParametros();
            CarregarDados();
        }

        void CarregarParametros()
        {
            // If any of the three keys is missing, every field stays null and CarregarDados
            // returns without loading anything.
            if (!_parametros.ContainsKey(CODIGO_PESSOA))
                return;
            if (!_parametros.ContainsKey(CODIGO_ANOSEMESTRE))
                return;
            if (!_parametros.ContainsKey(CODIGO_HORARIO))
                return;

            // Convert.ToInt32 throws FormatException on non-numeric text such as "12a" and returns
            // 0 for a null value.
            _cdPessoa = Convert.ToInt32(_parametros[CODIGO_PESSOA]);
            _cdHorario = Convert.ToInt32(_parametros[CODIGO_HORARIO]);
            _dsAnosemestre = _parametros[CODIGO_ANOSEMESTRE];
        }

        void CarregarDados()
        {
            // An empty semester string counts as missing, so Horario then keeps its previous
            // value.
            if (!_cdPessoa.HasValue || !_cdHorario.HasValue || string.IsNullOrEmpty(_dsAnosemestre))
                return;

            Horario = _horario.CarregarPorId(_cdPessoa.Value, _dsAnosemestre, _cdHorario.Value);

        }
    }
}
