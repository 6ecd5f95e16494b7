/*
 * Serves a fixed table of five periods keyed 1 to 5, where key 5 is the overall entry, and reports
 * period 2 as the current one.
 */
using Core.Interfaces;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Core.Fake
{
    public class BimestreFake : IBimestreRepository
    {
        public BimestreFake()
        {
        }

        public Dictionary<int, string> CarregaDados()
        {
            return new Dictionary<int, string>()
            {
                { 1, "1º bim" },
                { 2, "2º bim" },
                { 3, "3º bim" },
                { 4, "4º bim" },
                { 5, "Geral" }
            };
        }

        public int? CarregaAtual()
        {
            // The value 2 is one of the dictionary's keys, so a lookup of the current period finds
            // the second entry.
            return 2;
        }
    }
}
