/*
 * Holds the card's eight saved settings, checks the ranges of the delay and the four timecode
 * values, and tracks whether anything changed since the last load or save. The setters, SetTo and
 * SetDefaults set the dirty flag, while Load and Save with fClearDirty clear it. IsDirty reports
 * the flag the COM way: 0 for changed, 1 for unchanged. Save and Load share one fixed 48-byte
 * layout in a single field order, so the two must change together, and GetSizeMax reports the same
 * StreamSize.
 */
namespace Sony.RaldaVo.Decklink
{

using System;
using System.IO;
using System.Runtime.InteropServices;
using StreamsHelper;

/////////////////////////////////////////////////////////////////////////
// DeviceProperties
/////////////////////////////////////////////////////////////////////////
/// <summary>
/// The card's settings, which the host creates, hands to the page and saves with its project.
/// The ranges are those of the page's sliders.
/// </summary>
[Guid("8f954936-c351-46ba-a22f-1f05e0b4d87e")]
public class DeviceProperties : IDecklinkDeviceProperties, IPersistStream, IPersist, ICloneable
{
    /// <summary>
    /// HRESULT that the timecode setters return for a refused value, in place of throwing.
    /// </summary>
    private const int E_INVALIDARG = unchecked((int)0x80070057);
    /// <summary>
    /// Inclusive upper bounds; every lower bound is 0.
    /// </summary>
    private const uint MaxRecEngageDelay = 30;
    private const double MaxTimecodeOffset = 4;
    private const double MaxTimecodeTolerance = 1;
    /// <summary>
    /// Bytes of the saved layout: the delay, two format ids, four doubles and the restamp mode.
    /// </summary>
    private const int StreamSize = 4 + 4 + 4 + 4 * 8 + 4;

    /// <summary>
    /// These initial values are the defaults: SetDefaults copies them from a fresh instance, so
    /// they are 0 and UNKNOWN.
    /// </summary>
    private uint myRecEngageDelay = 0;
    private SDIVideoConfigID myDefaultPreviewFormatID = SDIVideoConfigID.UNKNOWN;
    private SDIVideoConfigID myDefaultCaptureFormatID = SDIVideoConfigID.UNKNOWN;
    private double myPrintTimecodeOffset = 0;
    private double myPrintTimecodeTolerance = 0;
    private double myCaptureTimecodeOffset = 0;
    private double myCaptureTimecodeTolerance = 0;
    private uint myRestampMode = 0;
    private DecklinkDllVersion myDllVersion = DecklinkDllVersion.Unknown;
    /// <summary>
    /// Set by every setter that stores a value and by SetTo; cleared by Load and by Save with
    /// fClearDirty.
    /// </summary>
    private bool myDirty = false;

    /// <summary>
    /// Read-only; changes go through SetRecEngageDelay so that its range check applies.
    /// </summary>
    public uint RecEngageDelay
    {
        get { return myRecEngageDelay; }
    }

    public SDIVideoConfigID DefaultPreviewFormatID
    {
        get { return myDefaultPreviewFormatID; }
        set { SetDefaultPreviewFormatID(value); }
    }

    public SDIVideoConfigID DefaultCaptureFormatID
    {
        get { return myDefaultCaptureFormatID; }
        set { SetDefaultCaptureFormatID(value); }
    }

    public double PrintTimecodeOffset
    {
        get { return myPrintTimecodeOffset; }
    }

    public double PrintTimecodeTolerance
    {
        get { return myPrintTimecodeTolerance; }
    }

    public double CaptureTimecodeOffset
    {
        get { return myCaptureTimecodeOffset; }
    }

    public double CaptureTimecodeTolerance
    {
        get { return myCaptureTimecodeTolerance; }
    }

    public uint RestampMode
    {
        get { return myRestampMode; }
        set { SetRestampMode(value); }
    }

    public void GetClassID(out Guid classID)
    {
        classID = typeof(DeviceProperties).GUID;
    }

    public int IsDirty()
    {
        // 0 (S_OK) means changed since the last load or save, and 1 (S_FALSE) means unchanged.
        return myDirty ? 0 : 1;
    }

    /// <summary>
    /// Reads the whole layout before it changes anything, so a stream that ends early throws
    /// and leaves the settings as they were.
    /// </summary>
    public void Load(UCOMIStream stream)
    {
        byte[] buffer = new byte[StreamSize];
        int read;
        // The stream writes its byte count into this unmanaged int; finally frees it even when
        // Read throws.
        IntPtr pRead = Marshal.AllocHGlobal(sizeof(int));
        try
        {
            stream.Read(buffer, StreamSize, pRead);
            read = Marshal.ReadInt32(pRead);
        }
        finally
        {
            Marshal.FreeHGlobal(pRead);
        }
        // A stream with fewer bytes left than the layout, for example 47 of 48, stops here before
        // any field is assigned.
        if (read < StreamSize)
            throw new EndOfStreamException();

        using (BinaryReader reader = new BinaryReader(new MemoryStream(buffer)))
        {
            // Fields are read back in exactly the order Save writes them.
            myRecEngageDelay = reader.ReadUInt32();
            myDefaultPreviewFormatID = (SDIVideoConfigID)reader.ReadInt32();
            myDefaultCaptureFormatID = (SDIVideoConfigID)reader.ReadInt32();
            myPrintTimecodeOffset = reader.ReadDouble();
            myPrintTimecodeTolerance = reader.ReadDouble();
            myCaptureTimecodeOffset = reader.ReadDouble();
            myCaptureTimecodeTolerance = reader.ReadDouble();
            myRestampMode = reader.ReadUInt32();
        }
        // The values now match the stream, so the object counts as unchanged.
        myDirty = false;
    }

    public void Save(UCOMIStream stream, bool fClearDirty)
    {
        // Fields are gathered in memory first, so the stream gets one write of exactly StreamSize
        // bytes; ToArray still works after the writer has closed the MemoryStream.
        MemoryStream buffer = new MemoryStream(StreamSize);
        using (BinaryWriter writer = new BinaryWriter(buffer))
        {
            writer.Write(myRecEngageDelay);
            writer.Write((int)myDefaultPreviewFormatID);
            writer.Write((int)myDefaultCaptureFormatID);
            writer.Write(myPrintTimecodeOffset);
            writer.Write(myPrintTimecodeTolerance);
            writer.Write(myCaptureTimecodeOffset);
            writer.Write(myCaptureTimecodeTolerance);
            writer.Write(myRestampMode);
        }
        stream.Write(buffer.ToArray(), StreamSize, IntPtr.Zero);
        if (fClearDirty)
            myDirty = false;
    }

    public void GetSizeMax(ULARGE_INTEGER size)
    {
        // Always 48, because the layout has no variable-length parts.
        size.QuadPart = StreamSize;
    }

    public void SetDllVersion(DecklinkDllVersion version)
    {
        myDllVersion = version;
    }

    public void SetDefaults(DeviceModeFlags modeMask)
    {
        // A new instance holds the initial values, so this resets just the groups in the mask, the
        // same groups that SetTo lists.
        SetTo(modeMask, new DeviceProperties());
    }

    /// <summary>
    /// Copies each masked group straight from other's getters, bypassing this object's range
    /// checks. It marks the object dirty even when the mask selects no group.
    /// </summary>
    public void SetTo(DeviceModeFlags modeMask, IDecklinkDeviceProperties other)
    {
        // Preview holds only the preview format; Print holds the delay and the print timecodes;
        // Capture holds the capture format, its timecodes and the restamp mode.
        if (0 != (modeMask & DeviceModeFlags.Preview))
            other.GetDefaultPreviewFormatID(out myDefaultPreviewFormatID);
        if (0 != (modeMask & DeviceModeFlags.Print))
        {
            other.GetRecEngageDelay(out myRecEngageDelay);
            other.GetPrintTimecodeOffset(out myPrintTimecodeOffset);
            other.GetPrintTimecodeTolerance(out myPrintTimecodeTolerance);
        }
        if (0 != (modeMask & DeviceModeFlags.Capture))
        {
            other.GetDefaultCaptureFormatID(out myDefaultCaptureFormatID);
            other.GetCaptureTimecodeOffset(out myCaptureTimecodeOffset);
            other.GetCaptureTimecodeTolerance(out myCaptureTimecodeTolerance);
            other.GetRestampMode(out myRestampMode);
        }
        myDirty = true;
    }

    public void GetRecEngageDelay(out uint val)
    {
        val = myRecEngageDelay;
    }

    public void SetRecEngageDelay(uint val)
    {
        // Values above 30 throw instead of returning an HRESULT, and the stored value stays as it
        // was.
        if (MaxRecEngageDelay < val)
            throw new ArgumentOutOfRangeException("val", val, "The record engage delay runs from 0 to 30.");
        myRecEngageDelay = val;
        myDirty = true;
    }

    public void GetDefaultPreviewFormatID(out SDIVideoConfigID pVal)
    {
        pVal = myDefaultPreviewFormatID;
    }

    public void SetDefaultPreviewFormatID(SDIVideoConfigID val)
    {
        // Any id is stored as given, UNKNOWN included.
        myDefaultPreviewFormatID = val;
        myDirty = true;
    }

    public void GetDefaultCaptureFormatID(out SDIVideoConfigID pVal)
    {
        pVal = myDefaultCaptureFormatID;
    }

    public void SetDefaultCaptureFormatID(SDIVideoConfigID val)
    {
        myDefaultCaptureFormatID = val;
        myDirty = true;
    }

    public void GetCaptureTimecodeOffset(out double offset)
    {
        offset = myCaptureTimecodeOffset;
    }

    public int SetCaptureTimecodeOffset(double offset)
    {
        return SetInRange(ref myCaptureTimecodeOffset, offset, MaxTimecodeOffset);
    }

    public void GetCaptureTimecodeTolerance(out double tolerance)
    {
        tolerance = myCaptureTimecodeTolerance;
    }

    public int SetCaptureTimecodeTolerance(double tolerance)
    {
        return SetInRange(ref myCaptureTimecodeTolerance, tolerance, MaxTimecodeTolerance);
    }

    public void GetPrintTimecodeOffset(out double offset)
    {
        offset = myPrintTimecodeOffset;
    }

    public int SetPrintTimecodeOffset(double offset)
    {
        return SetInRange(ref myPrintTimecodeOffset, offset, MaxTimecodeOffset);
    }

    public void GetPrintTimecodeTolerance(out double tolerance)
    {
        tolerance = myPrintTimecodeTolerance;
    }

    public int SetPrintTimecodeTolerance(double tolerance)
    {
        return SetInRange(ref myPrintTimecodeTolerance, tolerance, MaxTimecodeTolerance);
    }

    public void GetRestampMode(out uint val)
    {
        val = myRestampMode;
    }

    public void SetRestampMode(uint val)
    {
        // Any value is stored as given; there is no range for this setting.
        myRestampMode = val;
        myDirty = true;
    }

    public object Clone()
    {
        // Every field is a value type, so the copy shares nothing with this object, and it carries
        // the dirty flag along too.
        return MemberwiseClone();
    }

    /// <summary>
    /// Stores a value from 0 to max and returns 0; any other value is refused with E_INVALIDARG.
    /// </summary>
    private int SetInRange(ref double field, double val, double max)
    {
        // The negated range test also refuses NaN, since NaN fails every comparison. For example,
        // 4.01 against a max of 4 returns E_INVALIDARG and leaves the field untouched.
        if (!(0 <= val && val <= max))
            return E_INVALIDARG;
        field = val;
        myDirty = true;
        return 0;
    }
}

} // namespace Sony.Raldavo
