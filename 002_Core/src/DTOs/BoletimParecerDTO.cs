/*
 * Holds one description string, with no logic or validation.
 */
namespace Core.DTOs
{
    public class BoletimParecerDTO
    {
        public string DsDescricao { get; set; }
    }
}
