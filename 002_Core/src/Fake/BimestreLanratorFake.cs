/*
 * Serves a one-entry period table holding only the overall entry, and reports that entry as
 * current.
 */
using Core.Interfaces;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Core.Fake
{
    public class BimestreLanratorFake : IBimestreRepository
    {
        public BimestreLanratorFake()
        {
        }

        public Dictionary<int, string> CarregaDados()
        {
            return new Dictionary<int, string>()
            {
                { 1, "Geral" }
            };
        }

        public int? CarregaAtual()
        {
            // The value 1 matches the table's only key.
            return 1;
        }
    }
}
