/*
 * An ObservableCollection of MenuDTO items with a DsGrupo label whose setter raises
 * PropertyChanged only when the text changes by ordinal comparison. The constructor appends each
 * menu through Add.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Core.DTOs
{
    public class MenuGrupoDTO : ObservableCollection<MenuDTO>
    {
        string dsGrupo;
        public string DsGrupo
        {
            get { return dsGrupo; }
            set
            {
                if (String.Equals(dsGrupo, value, StringComparison.Ordinal))
                    return;

                dsGrupo = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(DsGrupo)));
            }
        }

        public MenuGrupoDTO(string dsGrupo, IList<MenuDTO> menus)
        {
            DsGrupo = dsGrupo;

            // A null menus list throws NullReferenceException here, and an empty one yields an
            // empty group.
            foreach (var menu in menus)
                Add(menu);
        }
    }
}
