namespace Core.Interfaces
{
    /// <summary>
    /// The device's clipboard.
    /// </summary>
    public interface IClipboard
    {
        void Copiar(string texto);
    }
}
