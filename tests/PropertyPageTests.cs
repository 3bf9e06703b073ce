/*
 * Drives the property page as a host would and checks both the controls it builds and how edits
 * reach DeviceProperties. The attribute makes the tests in this assembly run one at a time. An
 * edit only marks the page dirty and notifies the site; the settings object changes only on Apply.
 * The text boxes and sliders show timecode values times 100, so 1.25 appears as 125.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Sony.RaldaVo.Decklink.Tests
{

using System.Linq;
using System.Windows.Forms;
using Xunit;

/////////////////////////////////////////////////////////////////////////
// PropertyPageTests
/////////////////////////////////////////////////////////////////////////
public class PropertyPageTests
{
    /// <summary>
    /// Site that counts OnPageDirty calls, so a test can tell how often the page reported an edit.
    /// </summary>
    private class CountingSite : IManagedPropertyPageSite
    {
        public int Count = 0;

        public int OnPageDirty()
        {
            Count++;
            return 0;
        }
    }

    /// <summary>
    /// Only id and availability are set, with width and height left at 0, so the item texts the
    /// tests expect come from the id alone.
    /// </summary>
    private static SDIVIDEOCONFIG Format(SDIVideoConfigID id, bool isAvailable)
    {
        SDIVIDEOCONFIG config = new SDIVIDEOCONFIG();
        config.id = id;
        config.isAvailable = isAvailable;
        return config;
    }

    /// <summary>
    /// The last format is unavailable, and no test expects it among the combo items.
    /// </summary>
    private static readonly SDIVIDEOCONFIG[] theFormats = new SDIVIDEOCONFIG[]
    {
        Format(SDIVideoConfigID.SD_NTSC, true),
        Format(SDIVideoConfigID.SD_PAL, true),
        Format(SDIVideoConfigID.SD_NTSC_DV, true),
        Format(SDIVideoConfigID.SD_PAL_DV, true),
        Format(SDIVideoConfigID.HD_1080_NTSCi, true),
        Format(SDIVideoConfigID.HD_1080_PALi, false)
    };

    /// <summary>
    /// Does the host's part: the page is set up through its interfaces and activated in host.
    /// </summary>
    private static PropertyPage Activate(Form host, DeviceMode mode, DeviceProperties props, IManagedPropertyPageSite site)
    {
        // Calls go through the interfaces in the host example's order: site, mode, settings,
        // formats, then activation.
        IManagedPropertyPage page = new PropertyPage();
        page.SetPageSite(site);
        page.SetMode(mode);
        page.SetObject(props);
        ((IDecklinkPropertyPage)page).SetVideoConfigOptions(theFormats.Length, theFormats);
        host.Show();
        Assert.Equal(0, page.ActivatePage(host.Handle, 0, 0, 300, 300, true));
        Assert.Equal(0, page.ShowPage());
        return (PropertyPage)page;
    }

    /// <summary>
    /// Returns direct children only, in Controls order; the tests index the rows by that order.
    /// </summary>
    private static T[] Find<T>(Control page)
    {
        return page.Controls.OfType<T>().ToArray();
    }

    [Fact]
    public void PrintPageShowsThreeRowsWithTheDeviceValues()
    {
        DeviceProperties props = new DeviceProperties();
        props.SetRecEngageDelay(12);
        props.SetPrintTimecodeOffset(1.25);
        props.SetPrintTimecodeTolerance(0.5);
        // The test constructor gives a top-level dialog, so Show builds the rows without a host
        // window.
        using (PropertyPage page = new PropertyPage(true))
        {
            page.SetMode(DeviceMode.Print);
            page.SetObject(props);
            page.Show();

            Assert.Equal(new[] { "Record engage delay:", "Timecode offset:", "Timecode tolerance:" },
                Find<Label>(page).Select(l => l.Text));
            // 1.25 and 0.5 are shown times 100; likewise the slider maxima 400 and 100 are the
            // offset limit 4 and the tolerance limit 1 scaled by 100.
            Assert.Equal(new[] { "12", "125", "50" }, Find<TextBox>(page).Select(b => b.Text));
            Assert.Equal(new[] { 12, 125, 50 }, Find<TrackBar>(page).Select(b => b.Value));
            Assert.Equal(new[] { 30, 400, 100 }, Find<TrackBar>(page).Select(b => b.Maximum));
        }
    }

    [Fact]
    public void HostedPageIsDirtyAfterAnEditUntilApply()
    {
        DeviceProperties props = new DeviceProperties();
        CountingSite site = new CountingSite();
        using (Form host = new Form())
        {
            PropertyPage page = Activate(host, DeviceMode.Print, props, site);
            // 1 means clean, because no edit has been made yet.
            Assert.Equal(1, page.IsPageDirty());

            Find<TextBox>(page)[1].Text = "250";
            // Validation moves the matching slider and marks the page dirty.
            page.ValidateChildren();

            Assert.Equal(0, page.IsPageDirty());
            Assert.Equal(1, site.Count);
            Assert.Equal(250, Find<TrackBar>(page)[1].Value);
            // The settings object stays unchanged until Apply, which stores 250 / 100 = 2.5.
            Assert.Equal(0.0, props.PrintTimecodeOffset);

            Assert.Equal(0, page.Apply());
            Assert.Equal(2.5, props.PrintTimecodeOffset);
            Assert.Equal(1, page.IsPageDirty());
            Assert.Equal(0, page.DeactivatePage());
        }
    }

    [Fact]
    public void RefusedTextChangesNothingAndLeavesThePageClean()
    {
        DeviceProperties props = new DeviceProperties();
        CountingSite site = new CountingSite();
        using (Form host = new Form())
        {
            PropertyPage page = Activate(host, DeviceMode.Print, props, site);
            TextBox[] boxes = Find<TextBox>(page);
            // 31 is over the delay limit of 30, 401 is over the scaled offset limit of 400, and
            // abc is not a number.
            boxes[0].Text = "31";
            boxes[1].Text = "401";
            boxes[2].Text = "abc";
            page.ValidateChildren();

            Assert.Equal(1, page.IsPageDirty());
            Assert.Equal(0, site.Count);
            Assert.Equal(new[] { 0, 0, 0 }, Find<TrackBar>(page).Select(b => b.Value));
            page.Apply();
            Assert.Equal(0u, props.RecEngageDelay);
            Assert.Equal(0.0, props.PrintTimecodeOffset);
        }
    }

    [Fact]
    public void PreviewPageListsTheAvailableFormatsAndSelectsTheDevicesOne()
    {
        DeviceProperties props = new DeviceProperties();
        props.DefaultPreviewFormatID = SDIVideoConfigID.SD_PAL;
        CountingSite site = new CountingSite();
        using (Form host = new Form())
        {
            PropertyPage page = Activate(host, DeviceMode.Preview, props, site);
            ComboBox combo = Find<ComboBox>(page)[0];

            // Five items, with the unavailable 1080 format left out; SD_PAL is preselected from
            // the settings.
            Assert.Equal(new[] { "720x486 NTSC", "720x576 PAL", "720x480 NTSC", "720x570 PAL", "1920x1080 59.94i" },
                combo.Items.Cast<object>().Select(i => i.ToString()));
            Assert.Equal("720x576 PAL", combo.SelectedItem.ToString());
            Assert.Equal(1, page.IsPageDirty());

            // Index 4 is the 1080 format, and choosing it dirties the page.
            combo.SelectedIndex = 4;
            Assert.Equal(0, page.IsPageDirty());
            page.Apply();
            Assert.Equal(SDIVideoConfigID.HD_1080_NTSCi, props.DefaultPreviewFormatID);
        }
    }

    [Fact]
    public void CapturePageLeavesOutDvFormatsAndSavesRestamp()
    {
        DeviceProperties props = new DeviceProperties();
        props.SetCaptureTimecodeOffset(1.5);
        CountingSite site = new CountingSite();
        using (Form host = new Form())
        {
            PropertyPage page = Activate(host, DeviceMode.Capture, props, site);

            // The DV ids are left out of the capture list, along with the unavailable format.
            Assert.Equal(new[] { "720x486 NTSC", "720x576 PAL", "1920x1080 59.94i" },
                Find<ComboBox>(page)[0].Items.Cast<object>().Select(i => i.ToString()));
            // Offset 1.5 shows as 150, and tolerance 0 shows as 0.
            Assert.Equal(new[] { "150", "0" }, Find<TextBox>(page).Select(b => b.Text));
            CheckBox restamp = Find<CheckBox>(page).Single();
            Assert.Equal("Restamp timecode", restamp.Text);
            Assert.False(restamp.Checked);

            // Checking the box dirties the page, and Apply then stores restamp mode 1.
            restamp.Checked = true;
            Assert.Equal(0, page.IsPageDirty());
            Assert.Equal(1, site.Count);
            page.Apply();
            Assert.Equal(1u, props.RestampMode);
        }
    }
}

} // namespace Sony.Raldavo
