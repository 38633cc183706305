/*
 * Reads values in order from a byte array while moving one cursor forward: 4-byte big-endian ints,
 * and UTF-8 strings or byte arrays prefixed by such an int length.
 */
using System;
using System.Text;

public class ReadBuffer
{
    private byte[] buffer;
    private int index;

    public ReadBuffer(byte[] b)
    {
        buffer = b;
        index = 0;
    }

    /// <summary>
    /// Rejects a negative length, or one longer than the bytes left, by throwing
    /// IndexOutOfRangeException before any copy.
    /// </summary>
    private int ReadLength()
    {
        int len = ReadInt();
        if (len < 0 || len > buffer.Length - index)
        {
            throw new IndexOutOfRangeException();
        }
        return len;
    }

    public string ReadString()
    {
        int len = ReadLength();
        string s = Encoding.UTF8.GetString(buffer, index, len);
        index += len;
        return s;
    }

    public byte[] ReadByte()
    {
        int len = ReadLength();
        byte[] arr = new byte[len];
        Array.Copy(buffer, index, arr, 0, arr.Length);
        index += len;
        return arr;
    }

    /// <summary>
    /// Reverses the bytes on little-endian hosts so the wire order is big-endian; for example, 00
    /// 00 01 02 reads as 258.
    /// </summary>
    public int ReadInt()
    {
        int len = 4;
        byte[] arr = new byte[len];
        if (BitConverter.IsLittleEndian)
        {
            for (int i = 0; i < len; i++)
            {
                arr[i] = buffer[index + len - 1 - i];
            }
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                arr[i] = buffer[index + i];
            }
        }
        index += len;

        return BitConverter.ToInt32(arr, 0);
    }
}
