namespace Socket.Core
{
    /// <summary>
    /// The send and receive byte forms may differ from Body.
    /// </summary>
    public interface IMessage
    {
        byte[] Body { get; }

        // get send bytes.  
        byte[] GetSendBytes();

        // get receive bytes.
        byte[] GetReceiveBytes();
    }
}
