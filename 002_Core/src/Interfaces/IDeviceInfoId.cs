namespace Core.Interfaces
{
    /// <summary>
    /// Id of this device, sent with every API call and with the push tokens.
    /// </summary>
    public interface IDeviceInfoId
    {
        string GetId();
    }
}
