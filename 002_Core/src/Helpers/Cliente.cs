/*
 * Pairs a client code with a name; ToString returns only the name, null included.
 */
namespace Core.Helpers
{
    public class Cliente
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }

        public override string ToString()
        {
            return this.Nome;
        }
          
    }
}
