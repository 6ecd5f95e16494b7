/*
 * Plain non-Realm class holding a string Id, a Nome and a double Nota.
 */
namespace Core.Models
{
    public class NotaAuxiliarModel
    {
        #region Propriedades

        public string Id { get; set; }

        public string Nome { get; set; }

        public double Nota { get; set; }

        #endregion
    }
}
