using System;
using System.IO;

namespace Socket.Core
{
    /// <summary>
    /// One frame. While ServerCommand assembles it, ReceiveHead/ReceiveHeadOffset hold the header
    /// read so far and ReceiveStream the raw body; once complete, ReceiveStream holds the decoded body.
    /// </summary>
    public class ReceiveInfo : IReceiveInfo
    {
        public ReceiveInfo(int headLength)
        {
            ReceiveHead = new byte[headLength];
            ReceiveStream = new MemoryStream();
        }

        public Stream ReceiveStream { get; set; }

        public int ReceiveLength { get; set; }

        public byte[] ReceiveHead { get; set; }

        public int ReceiveHeadOffset { get; set; }

        public DateTime ReceiveTime { get; set; }

        public bool IsHeartbeat { get; set; }

        public int MethodCode { get; set; }

        public void Dispose()
        {
            if (ReceiveStream != null)
            {
                ReceiveStream.Dispose();
            }
        }
    }
}
