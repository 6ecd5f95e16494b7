/*
 * Supplies calendar events from a list that is filled on the first call and returned as-is
 * afterwards. Two meetings are timed relative to the first call: tomorrow and 21 days later, each
 * lasting two hours. The rest are whole-day holidays on fixed 2017 dates. Timed meetings use
 * colour "#3e7ee5" and holidays use "#22e596". The list is built in insertion order, not in date
 * order.
 */
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.Generic;

namespace Core.Fake
{
    public class CalendarioFake : ICalendarioRepository
    {
        /// <summary>
        /// Shared by every call, so changes a caller makes to the returned list persist.
        /// </summary>
        private IList<CalendarioModel> _eventos;

        public CalendarioFake()
        {
            _eventos = new List<CalendarioModel>();
        }

        public IList<CalendarioModel> CarregaDados()
        {
            // Filled only once. The relative dates therefore stay anchored to the moment of the
            // first call, however long the instance lives.
            if (_eventos.Count == 0)
            {
                // Starts one day from now at the current time of day and ends two hours later.
                _eventos.Add(new CalendarioModel
                {
                    DataInicio = DateTimeOffset.Now.AddDays(1),
                    DataFim = DateTimeOffset.Now.AddDays(1).AddHours(2),
                    Descricao = "Reunião de pais e mestres",
                    TodoDia = false,
                    Cor = "#3e7ee5"
                });

                _eventos.Add(new CalendarioModel
                {
                    DataInicio = new DateTimeOffset(2017, 5, 1, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    DataFim = new DateTimeOffset(2017, 5, 1, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    Descricao = "Dia do Trabalho",
                    TodoDia = true,
                    Cor = "#22e596"
                });

                _eventos.Add(new CalendarioModel
                {
                    DataInicio = new DateTimeOffset(2017, 5, 14, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    DataFim = new DateTimeOffset(2017, 5, 14, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    Descricao = "Dia das Mães",
                    TodoDia = true,
                    Cor = "#22e596"
                });

                _eventos.Add(new CalendarioModel
                {
                    DataInicio = new DateTimeOffset(2017, 6, 15, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    DataFim = new DateTimeOffset(2017, 6, 15, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    Descricao = "Corpus Christi",
                    TodoDia = true,
                    Cor = "#22e596"
                });

                // The second relative meeting sits between the fixed holidays in the list, so
                // consumers needing chronological order must sort.
                _eventos.Add(new CalendarioModel
                {
                    DataInicio = DateTimeOffset.Now.AddDays(21),
                    DataFim = DateTimeOffset.Now.AddDays(21).AddHours(2),
                    Descricao = "Reunião de pais e coordenadores",
                    TodoDia = false,
                    Cor = "#3e7ee5"
                });

                _eventos.Add(new CalendarioModel
                {
                    DataInicio = new DateTimeOffset(2017, 8, 13, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    DataFim = new DateTimeOffset(2017, 8, 13, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    Descricao = "Dia dos Pais",
                    TodoDia = true,
                    Cor = "#22e596"
                });

                _eventos.Add(new CalendarioModel
                {
                    DataInicio = new DateTimeOffset(2017, 9, 7, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    DataFim = new DateTimeOffset(2017, 9, 7, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    Descricao = "Independência do Brasil",
                    TodoDia = true,
                    Cor = "#22e596"
                });

                _eventos.Add(new CalendarioModel
                {
                    DataInicio = new DateTimeOffset(2017, 11, 2, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    DataFim = new DateTimeOffset(2017, 11, 2, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    Descricao = "Finados",
                    TodoDia = true,
                    Cor = "#22e596"
                });

                _eventos.Add(new CalendarioModel
                {
                    DataInicio = new DateTimeOffset(2017, 11, 15, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    DataFim = new DateTimeOffset(2017, 11, 15, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    Descricao = "Proclamação da República",
                    TodoDia = true,
                    Cor = "#22e596"
                });

                // This is the last entry, so a populated list holds ten events.
                _eventos.Add(new CalendarioModel
                {
                    DataInicio = new DateTimeOffset(2017, 12, 25, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    DataFim = new DateTimeOffset(2017, 12, 25, 0, 0, 0, new TimeSpan(0, 0, 0)),
                    Descricao = "Natal",
                    TodoDia = true,
                    Cor = "#22e596"
                });
            }

            // Returns the shared instance, not a copy.
            return _eventos;
        }
    }
}
