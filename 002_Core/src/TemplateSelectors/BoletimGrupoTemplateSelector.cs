/*
 * Picks one of three cell templates for grouped boletim items. A BoletimListaGrupoDTO is matched
 * by its Template value and gets null when that value is none of the three. Any other item is
 * matched by runtime type and falls back to the BoletimGrupoNotaCell template. Only the DTO path
 * can return null.
 */
using Core.Cells;
using Core.DTOs;
using Core.Enums;
using Core.Models;
using Xamarin.Forms;

namespace Core.TemplateSelectors
{
    public class BoletimGrupoTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate _grupoNota;
        readonly DataTemplate _grupoNotaAuxiliar;
        readonly DataTemplate _grupoNotaParecer;

        public BoletimGrupoTemplateSelector()
        {
            _grupoNota = new DataTemplate(typeof(BoletimGrupoNotaCell));
            _grupoNotaAuxiliar = new DataTemplate(typeof(BoletimGrupoNotaAuxiliarCell));
            _grupoNotaParecer = new DataTemplate(typeof(BoletimGrupoNotaParecerCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is BoletimListaGrupoDTO grupoModel)
            {
                return VerificaTemplate(grupoModel);
            }

            return VerificaTipo(item);
        }

        /// <summary>
        /// Each enum value maps to one cell. A TemplateBoletimGrupoEnum member without a branch
        /// here leaves its rows with no template.
        /// </summary>
        DataTemplate VerificaTemplate(BoletimListaGrupoDTO grupoNotaModel)
        {
            if (grupoNotaModel.Template == TemplateBoletimGrupoEnum.Nota)
            {
                return _grupoNota;
            }

            if (grupoNotaModel.Template == TemplateBoletimGrupoEnum.NotaAuxiliar)
            {
                return _grupoNotaAuxiliar;
            }

            if (grupoNotaModel.Template == TemplateBoletimGrupoEnum.NotaParecer)
            {
                return _grupoNotaParecer;
            }

            return null;
        }

        /// <summary>
        /// The first matching case wins. Unknown types, and null, which no type pattern matches,
        /// reach default and get the nota template.
        /// </summary>
        DataTemplate VerificaTipo(object item)
        {
            switch (item)
            {
                case FiProvaModel _:
                    {
                        return _grupoNota;
                    }
                case BoletimMediaDTO _:
                    {
                        return _grupoNotaAuxiliar;
                    }
                case BoletimParecerDTO _:
                    {
                        return _grupoNotaParecer;
                    }
                default:
                    {
                        return _grupoNota;
                    }
            }
        }
    }
}
