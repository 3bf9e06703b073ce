// Stands in for the video application that hosts the page (a native program, not rebuilt here):
// it does the host's part and no more. Usage: HostExample.exe preview|print|capture FILE
namespace Sony.RaldaVo.Decklink
{

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using StreamsHelper;

/////////////////////////////////////////////////////////////////////////
// HostExample
/////////////////////////////////////////////////////////////////////////
public class HostExample : Form, IManagedPropertyPageSite
{
    /// <summary>
    /// Settings are loaded from this file at start and written to it on every apply; it need not
    /// exist yet.
    /// </summary>
    private string myFile;
    private DeviceProperties myProps = new DeviceProperties();
    private PropertyPage myPage = new PropertyPage();
    private Button myApplyButton;

    public HostExample(DeviceMode mode, string file)
    {
        myFile = file;
        // Defaults for every mode group come first, so a missing file still leaves a full set of
        // settings, already marked dirty by SetDefaults.
        myProps.SetDllVersion(DecklinkDllVersion.Version_49);
        myProps.SetDefaults(DeviceModeFlags.All);
        // An existing file overwrites all eight saved settings and clears the dirty flag; a file
        // shorter than 48 bytes makes Load throw EndOfStreamException.
        if (File.Exists(file))
        {
            using (FileStream stream = File.OpenRead(file))
                ((IPersistStream)myProps).Load(new StreamWrapper(stream));
        }

        // The formats as a card reports them; this card lacks 1080 50i.
        SDIVIDEOCONFIG[] formats = new SDIVIDEOCONFIG[]
        {
            Format(SDIVideoConfigID.SD_NTSC, true, 720, 486, 29.97, 4.0 / 3),
            Format(SDIVideoConfigID.SD_PAL, true, 720, 576, 25, 4.0 / 3),
            Format(SDIVideoConfigID.SD_NTSC_DV, true, 720, 480, 29.97, 4.0 / 3),
            Format(SDIVideoConfigID.SD_PAL_DV, true, 720, 576, 25, 4.0 / 3),
            Format(SDIVideoConfigID.HD_1080_NTSCi, true, 1920, 1080, 29.97, 16.0 / 9),
            Format(SDIVideoConfigID.HD_1080_PALi, false, 1920, 1080, 25, 16.0 / 9)
        };
        // The page gets its site, mode, settings and formats before OnLoad activates it, the same
        // order the tests' Activate helper uses.
        myPage.SetPageSite(this);
        myPage.SetMode(mode);
        myPage.SetObject(myProps);
        ((IDecklinkPropertyPage)myPage).SetVideoConfigOptions(formats.Length, formats);

        Text = "Decklink " + mode;
        ClientSize = new Size(320, 350);
        // The buttons sit at y 315, below the page's rectangle, which ends at 305.
        Button okButton = AddButton("OK", 70);
        Button cancelButton = AddButton("Cancel", 150);
        myApplyButton = AddButton("Apply", 230);
        // Apply stays disabled until the page reports an edit through OnPageDirty.
        myApplyButton.Enabled = false;
        okButton.Click += delegate { ApplyChanges(); Close(); };
        cancelButton.Click += delegate { Close(); };
        myApplyButton.Click += delegate { ApplyChanges(); };
    }

    private static SDIVIDEOCONFIG Format(SDIVideoConfigID id, bool isAvailable, int width, int height, double fps, double aspect)
    {
        SDIVIDEOCONFIG config = new SDIVIDEOCONFIG();
        config.id = id;
        config.isAvailable = isAvailable;
        config.width = width;
        config.height = height;
        config.fps = fps;
        config.interlace = 1;
        config.aspect = aspect;
        return config;
    }

    private Button AddButton(string text, int left)
    {
        Button button = new Button();
        button.Text = text;
        button.SetBounds(left, 315, 75, 25);
        Controls.Add(button);
        return button;
    }

    protected override void OnLoad(EventArgs args)
    {
        base.OnLoad(args);
        // The form's own window becomes the page's parent; left 10, top 5, right 310 and bottom
        // 305 give a 300 by 300 page.
        myPage.ActivatePage(Handle, 10, 5, 310, 305, true);
        myPage.ShowPage();
    }

    protected override void OnFormClosed(FormClosedEventArgs args)
    {
        myPage.DeactivatePage();
        base.OnFormClosed(args);
    }

    /// <summary>
    /// The page calls this through IManagedPropertyPageSite after an edit; it returns 0 (S_OK).
    /// </summary>
    public int OnPageDirty()
    {
        myApplyButton.Enabled = true;
        return 0;
    }

    private void ApplyChanges()
    {
        // IsPageDirty returns 0 when the page holds unapplied edits, so the file is written only
        // after an edit.
        if (0 == myPage.IsPageDirty())
        {
            // Apply moves the page's values into myProps first; Save's true then clears their
            // dirty flag, and File.Create replaces any old file.
            myPage.Apply();
            using (FileStream stream = File.Create(myFile))
                ((IPersistStream)myProps).Save(new StreamWrapper(stream), true);
        }
        myApplyButton.Enabled = false;
    }

    [STAThread]
    public static void Main(string[] args)
    {
        if (2 != args.Length)
        {
            Console.Error.WriteLine("usage: HostExample.exe preview|print|capture FILE");
            return;
        }
        // Mode names match without regard to case; a name outside DeviceMode makes Enum.Parse
        // throw ArgumentException.
        DeviceMode mode = (DeviceMode)Enum.Parse(typeof(DeviceMode), args[0], true);
        Application.Run(new HostExample(mode, args[1]));
    }
}

} // namespace Sony.Raldavo
