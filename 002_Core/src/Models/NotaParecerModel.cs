/*
 * Plain non-Realm pair of a string Id and a Descricao.
 */
namespace Core.Models
{
    public class NotaParecerModel
    {
        public string Id { get; set; }

        public string Descricao { get; set; }
    }
}
