/*
 * Server exception codes, with the same values 0 and 999 as the client enum.
 */
namespace Socket.Core.Error
{
    // server exception type.  
    public enum ServerExceptionType
    {
        MessageLength = 0,

        UnknownError = 999,
    }
}
