namespace Core.Enums
{
    /// <summary>
    /// Content-control key of the origin of a read receipt (cd_chave).
    /// </summary>
    public enum OrigemConteudoEnum
    {
        Noticia = 2
    }
}
