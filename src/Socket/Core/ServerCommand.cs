/*
 * Cuts a received byte stream into frames. PartPackageCommand is fed each chunk and fills the
 * session's current ReceiveInfo, first its 11-byte header, then its body. A header or body may
 * span any number of calls, because progress stays in session.ReceiveData between calls. ReadHead
 * checks the length and reads the method code and heartbeat flag once the header is full. Decode
 * unpacks a full body, the frame is added to the result, and InitReceive starts the next frame.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Socket.Core.Error;

namespace Socket.Core
{
    /// <summary>
    /// Frame layout, little-endian: [int32 body length][int32 method code][byte CompressionType]
    /// [byte EncryptionType][byte flags, bit0 heartbeat] then the body as sent (gzip when
    /// compressed). The body length counts the bytes on the wire and is checked against
    /// Config.MaxMessageLength.
    /// </summary>
    public class ServerCommand : IPackageCommand
    {
        /// <summary>
        /// Bytes: 4 for the length, 4 for the method code, then 1 each for compression, encryption
        /// and flags, 11 in all.
        /// </summary>
        public const int HeadLength = 11;

        internal const byte HeartbeatFlag = 0x01;

        public int MessageHeadLength
        {
            get { return HeadLength; }
        }

        public ConfigAbstract Config { get; set; }

        /// <summary>
        /// Throws ClientException (MessageLength) for a declared body length that is negative or above
        /// MaxMessageLength, and (UnknownError) for an unknown compression or encryption or a bad
        /// gzip body.
        /// </summary>
        public List<IReceiveInfo> PartPackageCommand(ISession session, byte[] bytes, int Offset, int Length)
        {
            List<IReceiveInfo> result = new List<IReceiveInfo>();
            int end = Offset + Length;
            while (Offset < end)
            {
                if (session.ReceiveData == null)
                {
                    session.InitReceive();
                }
                IReceiveInfo info = session.ReceiveData;
                if (info.ReceiveHeadOffset < HeadLength)
                {
                    // Take only what the header still lacks; with 7 of 11 bytes held and 20 left
                    // in the chunk, 4 are taken and 16 remain for the body.
                    int headCount = Math.Min(HeadLength - info.ReceiveHeadOffset, end - Offset);
                    Buffer.BlockCopy(bytes, Offset, info.ReceiveHead, info.ReceiveHeadOffset, headCount);
                    info.ReceiveHeadOffset += headCount;
                    Offset += headCount;
                    if (info.ReceiveHeadOffset < HeadLength)
                    {
                        // The chunk ended inside the header; the partial header stays in the
                        // session for the next call.
                        break;
                    }
                    ReadHead(info);
                }

                // Take the rest of the body or all that is left. With a 100-byte body, 60 held and
                // 70 left, 40 are taken and 30 go to the next frame. A 0-byte body takes nothing
                // and completes at once.
                int bodyCount = Math.Min(info.ReceiveLength - (int)info.ReceiveStream.Length, end - Offset);
                info.ReceiveStream.Write(bytes, Offset, bodyCount);
                Offset += bodyCount;
                // If the chunk ends before the body is complete, the loop ends and the partial
                // frame waits in the session.
                if (info.ReceiveStream.Length == info.ReceiveLength)
                {
                    Decode(info);
                    result.Add(info);
                    session.InitReceive();
                }
            }
            return result;
        }

        private void ReadHead(IReceiveInfo info)
        {
            int length = BinaryPrimitives.ReadInt32LittleEndian(info.ReceiveHead);
            // Without a Config, every non-negative length passes.
            int maxLength = Config != null ? Config.MaxMessageLength : int.MaxValue;
            if (length < 0 || length > maxLength)
            {
                throw new ClientException(ClientExceptionType.MessageLength, "message length " + length + " exceeds " + maxLength);
            }
            info.ReceiveLength = length;
            info.MethodCode = BinaryPrimitives.ReadInt32LittleEndian(info.ReceiveHead.AsSpan(4));
            // Byte 10 is the flags byte, and only bit 0 is read.
            info.IsHeartbeat = (info.ReceiveHead[10] & HeartbeatFlag) != 0;
        }

        /// <summary>
        /// Replaces the raw body with the decoded one, positioned at 0.
        /// </summary>
        private static void Decode(IReceiveInfo info)
        {
            CompressionType compression = (CompressionType)info.ReceiveHead[8];
            EncryptionType encryption = (EncryptionType)info.ReceiveHead[9];
            // Encryption is checked before any decompression, so an encrypted body is refused
            // untouched.
            if (encryption != EncryptionType.No)
            {
                throw new ClientException(ClientExceptionType.UnknownError, "unknown encryption " + encryption);
            }
            // Rewind the body written during assembly so it is read from its start.
            info.ReceiveStream.Position = 0;
            if (compression == CompressionType.Gzip)
            {
                MemoryStream decoded = new MemoryStream();
                try
                {
                    // Disposing the GZipStream also disposes the raw body stream, which is
                    // replaced by the decoded one below.
                    using (GZipStream gzip = new GZipStream(info.ReceiveStream, CompressionMode.Decompress))
                    {
                        gzip.CopyTo(decoded);
                    }
                }
                catch (InvalidDataException e)
                {
                    throw new ClientException(ClientExceptionType.UnknownError, "bad gzip body: " + e.Message);
                }
                // Handlers read the decoded body from position 0.
                decoded.Position = 0;
                info.ReceiveStream = decoded;
            }
            else if (compression != CompressionType.No)
            {
                throw new ClientException(ClientExceptionType.UnknownError, "unknown compression " + compression);
            }
            // Local time, set only after the body decoded without error.
            info.ReceiveTime = DateTime.Now;
        }
    }
}
