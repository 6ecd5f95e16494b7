/*
 * Compares DateTimeOffset values as instants after converting both to UTC, through a lazily
 * created singleton.
 */
using System;

namespace Core.Helpers
{
    public class DateTimeOffsetHelper
    {
        private static DateTimeOffsetHelper _instance;
        public static DateTimeOffsetHelper Instance => _instance ?? (_instance = new DateTimeOffsetHelper());

        private DateTimeOffsetHelper()
        {
        }

        public bool IsMaior(DateTimeOffset dataInicio, DateTimeOffset dataFim)
        {
            // Strictly later only: equal instants give false, unlike IsMaiorOuIgual.
            return dataInicio.ToUniversalTime() > dataFim.ToUniversalTime();
        }

        public bool IsMaiorOuIgual(DateTimeOffset dataInicio, DateTimeOffset dataFim)
        {
            return dataInicio.ToUniversalTime() >= dataFim.ToUniversalTime();
        }

        public bool IsMaiorOuIgual(DateTimeOffset? dataInicio, DateTimeOffset? dataFim)
        {
            // A missing value on either side gives false, so two nulls don't count as equal or
            // later.
            if (!dataInicio.HasValue || !dataFim.HasValue)
                return false;

            return IsMaiorOuIgual(dataInicio.Value, dataFim.Value);
        }
    }
}
