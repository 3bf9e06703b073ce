/*
 * Lets DeviceProperties read and write its settings through any System.IO.Stream by wrapping the
 * stream as the UCOMIStream that its IPersistStream methods take. Only Read and Write work, and
 * every other stream method throws NotImplementedException. ULARGE_INTEGER is a class, so
 * GetSizeMax's assignment to QuadPart reaches the caller's object.
 */
namespace StreamsHelper
{

using System;
using System.IO;
using System.Runtime.InteropServices;

/////////////////////////////////////////////////////////////////////////
// ULARGE_INTEGER
/////////////////////////////////////////////////////////////////////////
[StructLayout(LayoutKind.Sequential)]
public class ULARGE_INTEGER
{
    public ulong QuadPart;
}

/////////////////////////////////////////////////////////////////////////
// StreamWrapper
/////////////////////////////////////////////////////////////////////////
/// <summary>
/// Hands a System.IO.Stream to IPersistStream.Load and Save as a UCOMIStream; only Read and
/// Write are served.
/// </summary>
public class StreamWrapper : UCOMIStream
{
    /// <summary>
    /// Not disposed here; the caller that opened the stream closes it.
    /// </summary>
    private Stream myStream;

    public StreamWrapper(Stream stream)
    {
        myStream = stream;
    }

    public void Read(byte[] pv, int cb, IntPtr pcbRead)
    {
        // count starts at -1 so the loop runs at least once. It stops after cb bytes or when a
        // read returns 0 at end of stream; for example, 47 bytes available for a cb of 48 leaves
        // total at 47.
        int total = 0;
        int count = -1;
        while (total < cb && 0 != count)
        {
            count = myStream.Read(pv, total, cb - total);
            total += count;
        }
        // A zero pointer means the caller wants no count.
        if (IntPtr.Zero != pcbRead)
            Marshal.WriteInt32(pcbRead, total);
    }

    public void Write(byte[] pv, int cb, IntPtr pcbWritten)
    {
        // The whole buffer goes out in one call, so the count reported is always cb.
        myStream.Write(pv, 0, cb);
        if (IntPtr.Zero != pcbWritten)
            Marshal.WriteInt32(pcbWritten, cb);
    }

    public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
    {
        throw new NotImplementedException();
    }

    public void SetSize(long libNewSize)
    {
        throw new NotImplementedException();
    }

    public void CopyTo(UCOMIStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
    {
        throw new NotImplementedException();
    }

    public void Commit(int grfCommitFlags)
    {
        throw new NotImplementedException();
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }

    public void LockRegion(long libOffset, long cb, int dwLockType)
    {
        throw new NotImplementedException();
    }

    public void UnlockRegion(long libOffset, long cb, int dwLockType)
    {
        throw new NotImplementedException();
    }

    public void Stat(out STATSTG pstatstg, int grfStatFlag)
    {
        throw new NotImplementedException();
    }

    public void Clone(out UCOMIStream ppstm)
    {
        throw new NotImplementedException();
    }
}

} // namespace StreamsHelper
