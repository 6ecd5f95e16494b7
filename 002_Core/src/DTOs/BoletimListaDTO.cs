/*
 * Data holder for one stage of a grade list: nullable averages plus a FiProvas collection, created
 * empty in the constructor so items can be added without a null check.
 */
using System.Collections.ObjectModel;
using Core.Models;

namespace Core.DTOs
{
    public class BoletimListaDTO
    {
        public string DsDescricaoEtapa { get; set; }

        public double? VlMedia { get; set; }

        public ObservableCollection<FiProvaModel> FiProvas { get; set; }

        public double? VlMediaNotaRecuperacao { get; set; }

        public double? VlMediaAjuste { get; set; }

        public double? VlMediaProfessor { get; set; }

        public string DsParecerDescritivo { get; set; }

        public BoletimListaDTO()
        {
            FiProvas = new ObservableCollection<FiProvaModel>();
        }
    }
}
