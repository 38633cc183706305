/*
 * Writes the same big-endian, length-prefixed format that ReadBuffer reads, into a byte array
 * whose size is fixed up front. GetBuffer returns a copy trimmed to the bytes written.
 */
using System;
using System.Text;

public class WriteBuffer
{
    private byte[] buffer;
    private int index;

    public WriteBuffer(int length)
    {
        buffer = new byte[length];
        index = 0;
    }

    public byte[] GetBuffer()
    {
        byte[] b = new byte[index];
        Buffer.BlockCopy(buffer, 0, b, 0, index);
        return b;
    }

    /// <summary>
    /// The prefix is the UTF-8 byte count, not the character count.
    /// </summary>
    public void WriteString(string s)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(s);
        int len = bytes.Length;
        WriteInt(len);
        Buffer.BlockCopy(bytes, 0, buffer, index, len);
        index += len;
    }

    public void WriteByte(byte[] bytes)
    {
        int len = bytes.Length;
        WriteInt(len);
        Buffer.BlockCopy(bytes, 0, buffer, index, len);
        index += len;
    }

    /// <summary>
    /// Writing past the fixed capacity makes Buffer.BlockCopy throw.
    /// </summary>
    public void WriteInt(int n)
    {
        byte[] b = BitConverter.GetBytes(n);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(b);
        }
        Buffer.BlockCopy(b, 0, buffer, index, b.Length);
        index += b.Length;
    }
}
