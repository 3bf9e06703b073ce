/*
 * Declares two COM interfaces, each bound by its IID as an IUnknown-based vtable. The settings
 * interface starts with the same five methods, in the same order, as IPersistStream. It then adds
 * getters and setters for record engage delay, default preview and capture formats, capture and
 * print timecode offsets and tolerances, and restamp mode. The second interface hands a property
 * page the list of video configurations and is implemented by PropertyPage.
 */
namespace Sony.RaldaVo.Decklink
{

using System.Runtime.InteropServices;
using StreamsHelper;

/////////////////////////////////////////////////////////////////////////
// IDecklinkDeviceProperties
/////////////////////////////////////////////////////////////////////////
[ComImport]
[Guid("b06b49bd-c3ab-41ae-9ecc-3b224df13efa")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IDecklinkDeviceProperties
{
    /// <summary>
    /// The order of declaration here fixes the vtable slots, so inserting or moving a method shifts
    /// every later call.
    /// </summary>
    void GetClassID(
        out System.Guid classID);

    /// <summary>
    /// PreserveSig returns the raw HRESULT as an int; methods without it turn a failing HRESULT
    /// into an exception.
    /// </summary>
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.I4)]
    int IsDirty();

    void Load(
        [In] 
        UCOMIStream stream);

    void Save(
        [In] 
        UCOMIStream stream,
        [In, MarshalAs(UnmanagedType.Bool)] 
        bool fClearDirty);

    void GetSizeMax(
        [Out, MarshalAs(UnmanagedType.LPStruct)] 
        ULARGE_INTEGER size);

    void SetDllVersion(DecklinkDllVersion version);

    void SetDefaults(DeviceModeFlags modeMask);
    void SetTo(DeviceModeFlags modeMask, IDecklinkDeviceProperties other);

    void GetRecEngageDelay(out uint val);

    void SetRecEngageDelay([In]uint val);

    void GetDefaultPreviewFormatID(out SDIVideoConfigID pVal);

    void SetDefaultPreviewFormatID([In]SDIVideoConfigID val);

    void GetDefaultCaptureFormatID(out SDIVideoConfigID pVal);

    void SetDefaultCaptureFormatID([In]SDIVideoConfigID val);

    /// <summary>
    /// Offsets and tolerances are doubles; the page shows them in hundredths, so 1.25 appears as
    /// 125.
    /// </summary>
    void GetCaptureTimecodeOffset(out System.Double offset);

    /// <summary>
    /// The setter's HRESULT is kept; the page code checks for 0 before it updates its controls or
    /// marks itself dirty.
    /// </summary>
    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int SetCaptureTimecodeOffset([In]System.Double offset);

    void GetCaptureTimecodeTolerance(out System.Double tolerance);

    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int SetCaptureTimecodeTolerance([In]System.Double tolerance);

    void GetPrintTimecodeOffset(out System.Double offset);

    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int SetPrintTimecodeOffset([In]System.Double offset);

    void GetPrintTimecodeTolerance(out System.Double tolerance);

    [PreserveSig]
    [return: MarshalAs(UnmanagedType.Error)]
    int SetPrintTimecodeTolerance([In]System.Double tolerance);

    /// <summary>
    /// The page writes only 0 or 1 here and shows any nonzero value as checked.
    /// </summary>
    void GetRestampMode(out uint val);

    void SetRestampMode([In]uint val);
}

[ComImport]
[Guid("5AB7FB5D-A4E7-4a33-B888-1FA66D92FC64")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IDecklinkPropertyPage
{
    /// <summary>
    /// The marshaller takes the array length from count (parameter index 0), so it copies exactly
    /// count elements.
    /// </summary>
    void SetVideoConfigOptions(
        [In] int count,
        [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] 
        SDIVIDEOCONFIG[] configOptions); 
}

} // namespace Sony.Raldavo
