/*
 * Holds the bytes received from the socket until whole frames can be taken out. The socket thread
 * appends; the main thread peeks at the header, pops whole frames and compacts the rest to the
 * front. All members lock the buffer, so the two threads can use it at once.
 */
using System;

public class RecvBuffer
{
    private byte[] buffer;
    private int start;
    private int end;

    public void Init(int capacity)
    {
        lock (this)
        {
            buffer = new byte[capacity];
            start = 0;
            end = 0;
        }
    }

    /// <summary>
    /// Appends the first len bytes of data; the buffer is compacted, then grown, when they do not fit.
    /// </summary>
    public void AppendData(ref byte[] data, int len)
    {
        lock (this)
        {
            if (end + len > buffer.Length)
            {
                Regroup();
                if (end + len > buffer.Length)
                {
                    Array.Resize(ref buffer, Math.Max(buffer.Length * 2, end + len));
                }
            }
            Buffer.BlockCopy(data, 0, buffer, end, len);
            end += len;
        }
    }

    public int GetBuffValidSize()
    {
        lock (this)
        {
            return end - start;
        }
    }

    /// <summary>
    /// Copies the first len bytes into data without taking them out.
    /// </summary>
    public bool GetData(ref byte[] data, int len)
    {
        lock (this)
        {
            if (len > end - start)
            {
                return false;
            }
            Buffer.BlockCopy(buffer, start, data, 0, len);
            return true;
        }
    }

    /// <summary>
    /// Copies the first len bytes into data and takes them out.
    /// </summary>
    public bool PopData(ref byte[] data, int len)
    {
        lock (this)
        {
            if (!GetData(ref data, len))
            {
                return false;
            }
            start += len;
            return true;
        }
    }

    /// <summary>
    /// Moves the bytes not yet taken to the front of the buffer.
    /// </summary>
    public void Regroup()
    {
        lock (this)
        {
            if (start == 0)
            {
                return;
            }
            Buffer.BlockCopy(buffer, start, buffer, 0, end - start);
            end -= start;
            start = 0;
        }
    }
}
