/*
 * Declares the standard COM IPersist and IPersistStream interfaces under their well-known IIDs.
 */
namespace Sony.RaldaVo.Decklink
{

using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using StreamsHelper;

/////////////////////////////////////////////////////////////////////////
// IPersist
/////////////////////////////////////////////////////////////////////////
[ComImport]
[Guid("0000010c-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IPersist
{
    void GetClassID(
        out System.Guid classID);
}
    
/////////////////////////////////////////////////////////////////////////
// IPersistStream
/////////////////////////////////////////////////////////////////////////
[ComImport]
[Guid("00000109-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IPersistStream
{
    /// <summary>
    /// GetClassID is repeated because a ComImport interface does not inherit its base interface's
    /// vtable slots, and IPersistStream's first slot is IPersist's method.
    /// </summary>
    void GetClassID(
        out System.Guid classID);

    /// <summary>
    /// The HRESULT is kept because S_OK means unsaved changes and S_FALSE means none, and both are
    /// success codes.
    /// </summary>
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.I4)]
    int IsDirty();

    void Load(
        [In] 
        UCOMIStream stream);

    /// <summary>
    /// When fClearDirty is true, the object clears its dirty state after writing.
    /// </summary>
    void Save(
        [In] 
        UCOMIStream stream,
        [In, MarshalAs(UnmanagedType.Bool)] 
        bool fClearDirty);

    void GetSizeMax(
        [Out, MarshalAs(UnmanagedType.LPStruct)] 
        ULARGE_INTEGER size);
}

} // namespace Sony.Raldavo
