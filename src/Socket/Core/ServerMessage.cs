/*
 * Turns a method code and body into one wire frame. The body is gzipped when Compression is Gzip.
 * A head of ServerCommand.HeadLength bytes goes in front of it, holding the sent body length, the
 * method code, the compression byte, a no-encryption byte and the heartbeat flag. GetReceiveBytes
 * returns the plain body.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;

namespace Socket.Core
{
    /// <summary>
    /// One outgoing frame in the ServerCommand layout. Body is the plain body; GetSendBytes
    /// compresses it when Compression is Gzip.
    /// </summary>
    public class ServerMessage : IMessage
    {
        public ServerMessage(int methodCode, byte[] body)
        {
            MethodCode = methodCode;
            // A null body becomes an empty array, so the frame is then just a head whose length
            // field is 0.
            Body = body ?? new byte[0];
        }

        public int MethodCode { get; private set; }

        public byte[] Body { get; private set; }

        public CompressionType Compression { get; set; }

        public bool IsHeartbeat { get; set; }

        public byte[] GetSendBytes()
        {
            byte[] body = Body;
            if (Compression == CompressionType.Gzip)
            {
                MemoryStream compressed = new MemoryStream();
                // The GZipStream has to be disposed before ToArray, because it writes its last
                // block and footer on dispose.
                using (GZipStream gzip = new GZipStream(compressed, CompressionMode.Compress))
                {
                    gzip.Write(body, 0, body.Length);
                }
                body = compressed.ToArray();
            }
            byte[] frame = new byte[ServerCommand.HeadLength + body.Length];
            // This counts the bytes actually sent, which after gzip is the compressed size rather
            // than Body.Length.
            BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
            BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), MethodCode);
            frame[8] = (byte)Compression;
            frame[9] = (byte)EncryptionType.No;
            frame[10] = IsHeartbeat ? ServerCommand.HeartbeatFlag : (byte)0;
            body.CopyTo(frame, ServerCommand.HeadLength);
            return frame;
        }

        /// <summary>
        /// The body as the receiver reads it, i.e. decoded.
        /// </summary>
        public byte[] GetReceiveBytes()
        {
            return Body;
        }
    }
}
