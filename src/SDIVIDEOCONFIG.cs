/*
 * Lays out one video configuration record in declaration order so an array of them can be
 * marshalled from native code into SetVideoConfigOptions.
 */
namespace Sony.RaldaVo.Decklink
{

using System.Runtime.InteropServices;

/////////////////////////////////////////////////////////////////////////
// _SDIVIDEOCONFIG
/////////////////////////////////////////////////////////////////////////
[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
public struct SDIVIDEOCONFIG
{
    public SDIVideoConfigID id;

    /// <summary>
    /// Marshalled as a 4-byte Win32 BOOL, and the page lists only entries where it is true.
    /// </summary>
    [MarshalAs(UnmanagedType.Bool)] 
    public bool isAvailable;
    public int width;
    public int height;
    public double fps;
    public int interlace;
    public double aspect;
}

} // namespace Sony.Raldavo
