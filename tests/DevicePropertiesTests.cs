/*
 * Checks DeviceProperties on its own: the setters' range limits, which groups SetTo and
 * SetDefaults touch, a save and load round trip, and a load from a truncated stream. The tests
 * start from Changed(), whose values all differ from the defaults, so a value that was copied or
 * kept can be told apart from one that was reset.
 */
namespace Sony.RaldaVo.Decklink.Tests
{

using System;
using System.IO;
using StreamsHelper;
using Xunit;

/////////////////////////////////////////////////////////////////////////
// DevicePropertiesTests
/////////////////////////////////////////////////////////////////////////
public class DevicePropertiesTests
{
    /// <summary>
    /// The HRESULT that SetInRange returns for a refused value.
    /// </summary>
    private const int E_INVALIDARG = unchecked((int)0x80070057);

    /// <summary>
    /// Every value is inside its range, so each setter succeeds and the object ends dirty.
    /// </summary>
    private static DeviceProperties Changed()
    {
        DeviceProperties props = new DeviceProperties();
        props.SetRecEngageDelay(12);
        props.DefaultPreviewFormatID = SDIVideoConfigID.SD_PAL;
        props.DefaultCaptureFormatID = SDIVideoConfigID.HD_1080_NTSCi;
        props.SetPrintTimecodeOffset(1.25);
        props.SetPrintTimecodeTolerance(0.5);
        props.SetCaptureTimecodeOffset(3.5);
        props.SetCaptureTimecodeTolerance(0.75);
        props.RestampMode = 1;
        return props;
    }

    [Fact]
    public void SettersRefuseValuesOutOfRangeAndKeepTheOldOne()
    {
        DeviceProperties props = Changed();

        // Each value lies just outside one end of its range, for example 31 over 30 and 4.01 over
        // 4.
        Assert.Throws<ArgumentOutOfRangeException>(() => props.SetRecEngageDelay(31));
        Assert.Equal(E_INVALIDARG, props.SetPrintTimecodeOffset(4.01));
        Assert.Equal(E_INVALIDARG, props.SetPrintTimecodeTolerance(-0.01));
        Assert.Equal(E_INVALIDARG, props.SetCaptureTimecodeOffset(-1));
        Assert.Equal(E_INVALIDARG, props.SetCaptureTimecodeTolerance(1.01));

        // The refused calls left the values from Changed() in place.
        Assert.Equal(12u, props.RecEngageDelay);
        Assert.Equal(1.25, props.PrintTimecodeOffset);
        Assert.Equal(0.5, props.PrintTimecodeTolerance);
        Assert.Equal(3.5, props.CaptureTimecodeOffset);
        Assert.Equal(0.75, props.CaptureTimecodeTolerance);

        // The upper bounds themselves are accepted, so the ranges are inclusive.
        props.SetRecEngageDelay(30);
        Assert.Equal(0, props.SetPrintTimecodeOffset(4));
        Assert.Equal(0, props.SetCaptureTimecodeTolerance(1));
        Assert.Equal(30u, props.RecEngageDelay);
        Assert.Equal(4.0, props.PrintTimecodeOffset);
        Assert.Equal(1.0, props.CaptureTimecodeTolerance);
    }

    [Fact]
    public void SetToAndSetDefaultsTouchOnlyTheGroupsInTheMask()
    {
        DeviceProperties props = new DeviceProperties();
        // Only the Print group, the delay and the print timecodes, comes from the source;
        // everything else stays at its default.
        props.SetTo(DeviceModeFlags.Print, Changed());
        Assert.Equal(12u, props.RecEngageDelay);
        Assert.Equal(1.25, props.PrintTimecodeOffset);
        Assert.Equal(0.5, props.PrintTimecodeTolerance);
        Assert.Equal(SDIVideoConfigID.UNKNOWN, props.DefaultPreviewFormatID);
        Assert.Equal(SDIVideoConfigID.UNKNOWN, props.DefaultCaptureFormatID);
        Assert.Equal(0.0, props.CaptureTimecodeOffset);
        Assert.Equal(0u, props.RestampMode);

        props = Changed();
        // Resetting Preview and Capture must leave the Print values from Changed() alone.
        props.SetDefaults(DeviceModeFlags.Preview | DeviceModeFlags.Capture);
        Assert.Equal(SDIVideoConfigID.UNKNOWN, props.DefaultPreviewFormatID);
        Assert.Equal(SDIVideoConfigID.UNKNOWN, props.DefaultCaptureFormatID);
        Assert.Equal(0.0, props.CaptureTimecodeOffset);
        Assert.Equal(0.0, props.CaptureTimecodeTolerance);
        Assert.Equal(0u, props.RestampMode);
        Assert.Equal(12u, props.RecEngageDelay);
        Assert.Equal(1.25, props.PrintTimecodeOffset);
    }

    [Fact]
    public void SaveAndLoadGiveBackEverySetting()
    {
        DeviceProperties props = Changed();
        IPersistStream persist = props;
        MemoryStream stream = new MemoryStream();

        // 0 means dirty, since Changed() modified the object.
        Assert.Equal(0, persist.IsDirty());
        persist.Save(new StreamWrapper(stream), true);
        Assert.Equal(1, persist.IsDirty());
        ULARGE_INTEGER size = new ULARGE_INTEGER();
        persist.GetSizeMax(size);
        // The 48 bytes written equal the size that GetSizeMax reports.
        Assert.Equal((ulong)stream.Length, size.QuadPart);

        DeviceProperties loaded = new DeviceProperties();
        // StreamWrapper cannot seek, so the stream is rewound by hand before reading.
        stream.Position = 0;
        ((IPersistStream)loaded).Load(new StreamWrapper(stream));

        Assert.Equal(12u, loaded.RecEngageDelay);
        Assert.Equal(SDIVideoConfigID.SD_PAL, loaded.DefaultPreviewFormatID);
        Assert.Equal(SDIVideoConfigID.HD_1080_NTSCi, loaded.DefaultCaptureFormatID);
        Assert.Equal(1.25, loaded.PrintTimecodeOffset);
        Assert.Equal(0.5, loaded.PrintTimecodeTolerance);
        Assert.Equal(3.5, loaded.CaptureTimecodeOffset);
        Assert.Equal(0.75, loaded.CaptureTimecodeTolerance);
        Assert.Equal(1u, loaded.RestampMode);
        // A fresh load leaves the object clean.
        Assert.Equal(1, loaded.IsDirty());
    }

    [Fact]
    public void LoadOfAStreamThatEndsEarlyThrowsAndKeepsTheSettings()
    {
        MemoryStream stream = new MemoryStream();
        Changed().Save(new StreamWrapper(stream), true);
        DeviceProperties props = new DeviceProperties();
        props.SetRecEngageDelay(7);

        // One byte short of the saved layout: 47 of 48.
        MemoryStream shortStream = new MemoryStream(stream.ToArray(), 0, (int)stream.Length - 1);
        Assert.Throws<EndOfStreamException>(() => props.Load(new StreamWrapper(shortStream)));

        // The delay of 7 survives and the rest keep their defaults, so no field was read before
        // the size check.
        Assert.Equal(7u, props.RecEngageDelay);
        Assert.Equal(SDIVideoConfigID.UNKNOWN, props.DefaultPreviewFormatID);
        Assert.Equal(0u, props.RestampMode);
    }
}

} // namespace Sony.Raldavo
