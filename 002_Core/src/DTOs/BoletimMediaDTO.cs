/*
 * Named nullable average; null means no value, distinct from zero.
 */
namespace Core.DTOs
{
    public class BoletimMediaDTO
    {
        public string DsNome { get; set; }

        public double? VlMedia { get; set; }
    }
}
