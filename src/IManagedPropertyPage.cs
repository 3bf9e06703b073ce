/*
 * Declares a managed property-page interface and the site interface it reports to, both bound as
 * IUnknown vtables. The page interface takes a site, gives back a window handle, activates inside
 * a parent rectangle, reports its title and size, and receives the object to edit. It can also be
 * shown, hidden, moved, checked for unsaved edits, applied and given a device mode. Every method
 * uses PreserveSig with an Error return, so each call yields the HRESULT as an int and no failure
 * becomes an exception. Members are in vtable order, so reordering them changes the binary layout.
 */
namespace Sony.RaldaVo.Decklink
{

using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;

/////////////////////////////////////////////////////////////////////////
// IManagedPropertyPage
/////////////////////////////////////////////////////////////////////////
[ComImport]
[Guid("42A8C08F-8621-45f1-8A0F-222D4DC4A207")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IManagedPropertyPage
{
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int SetPageSite(
        [In] 
        IManagedPropertyPageSite pSite);

    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int GetPageHandle(
        ref System.IntPtr hwndPage);

    /// <summary>
    /// The four ints give the page rectangle's edges, and vbModal uses the default bool mapping, a
    /// 4-byte Win32 BOOL.
    /// </summary>
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int ActivatePage( 
        [In] IntPtr hwndParent, 
        [In] int left, 
        [In] int top, 
        [In] int right, 
        [In] int bottom,
        [In] bool vbModal);
    
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int DeactivatePage();

    /// <summary>
    /// The title is marshalled as a Unicode string pointer into ppszTitle.
    /// </summary>
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int GetPageTitle(
        [MarshalAs(UnmanagedType.LPWStr)] 
        ref string ppszTitle);

    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int GetPageSize( 
        ref int pWidth, 
        ref int pHeight);

    /// <summary>
    /// The object crosses as a plain IUnknown; PropertyPage.SetObject casts it to DeviceProperties.
    /// </summary>
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int SetObject(
        [In, MarshalAs(UnmanagedType.IUnknown)]
        object pUnk);

    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int ShowPage();

    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int HidePage();
    
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int MovePage( 
        [In] int left, 
        [In] int top, 
        [In] int right, 
        [In] int bottom);

    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int IsPageDirty();

    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int Apply();

    /// <summary>
    /// PropertyPage branches on the mode when it loads, and Main calls this before SetObject and
    /// ShowDialog.
    /// </summary>
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int SetMode(
        [In]
        DeviceMode mode);
}

/////////////////////////////////////////////////////////////////////////
// IManagedPropertyPageSite
/////////////////////////////////////////////////////////////////////////
[ComImport]
[Guid("01EBBAE7-5E15-41ef-AEAD-320BE3E0E38E")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IManagedPropertyPageSite
{
    /// <summary>
    /// This is the site's only member, and it is how a page reports edits.
    /// </summary>
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int OnPageDirty();
}

} // namespace Sony.Raldavo
