namespace Core.Enums
{
    public enum VersaoAppEnum
    {
        // Up to date: no condition to show, so the banner stays hidden.
        NenhumaCondicao = 0,
        Atualizado = NenhumaCondicao,
        NovaVersaoDisponivel = 1,
        VersaoObsoleta = 2
    }
}
