/*
 * Builds a WinForms property page that edits a clone of a device-properties object and copies it
 * back on Apply. SetMode, SetObject and SetVideoConfigOptions have to run before the form loads,
 * because OnLoad branches on the mode and reads the working copy and config list to lay out
 * controls. Preview gets a format combo; capture gets the combo, offset and tolerance sliders and
 * a restamp checkbox; print gets delay, offset and tolerance sliders. Each slider is paired with a
 * text box, and both route through a shared change method that updates the working copy, re-syncs
 * the pair and calls OnPageDirty. Handlers check myIgnoreChanges, so control updates made while it
 * is locked are not handled again.
 */
namespace Sony.RaldaVo.Decklink
{
using System;
using System.Security.Permissions;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Threading;

using StreamsHelper;


/////////////////////////////////////////////////////////////////////////
// PropertyPage
/////////////////////////////////////////////////////////////////////////
public class PropertyPage : ManagedPropertyPage, IDecklinkPropertyPage
{
    // Load up the resource manager
    private ResourceManager RC;
    /// <summary>
    /// Looks the key up in the page's resources for the current thread's culture and returns the
    /// key itself when no string is found, so keys such as "720x486 NTSC" double as display text.
    /// </summary>
    public string LRZ(string rezName)
    {
        string value = RC.GetString(rezName, Thread.CurrentThread.CurrentCulture);
        if(null == value)
            return rezName;
        return value;
    }

    /// <summary>
    /// This is the object handed in through SetObject, and only Apply writes to it.
    /// </summary>
    private DeviceProperties myProps = null;
    /// <summary>
    /// This is the clone every control edits, and its values reach myProps only through Apply.
    /// </summary>
    private DeviceProperties myWorkingProps = null;
    /// <summary>
    /// Each handler returns at once while this is locked and takes the lock itself before changing
    /// values.
    /// </summary>
    private HandlerLock myIgnoreChanges = new HandlerLock();

    private ComboBox myDefaultFormatCombo = new ComboBox();
    private Label myRecLabel = new Label();
    private TextBox myRecBox = new TextBox();
    private TrackBar myRecBar = new TrackBar();
    private Label myOffLabel = new Label();
    private TextBox myOffBox = new TextBox();
    private TrackBar myOffBar = new TrackBar();
    private Label myTolLabel = new Label();
    private TextBox myTolBox = new TextBox();
    private TrackBar myTolBar = new TrackBar();
    /// <summary>
    /// Set by SetVideoConfigOptions; while it is null, the format combo stays empty.
    /// </summary>
    private SDIVIDEOCONFIG[] myConfigOptions = null;
    /// <summary>
    /// Created only in capture mode, and HandleRestampModeChange checks it for null.
    /// </summary>
    private CheckBox myRestampModeCheckBox = null;

    public PropertyPage()
        : base()
    {
        RC = new ResourceManager("DecklinkVideoDevicePP", Assembly.GetExecutingAssembly());
        this.BackColor = SystemColors.Control;
    }

    /// <summary>
    /// isTest is only passed on to the base class; Main uses this constructor to run the page on
    /// its own.
    /// </summary>
    public PropertyPage(bool isTest)
        : base(isTest)
    {
        RC = new ResourceManager("DecklinkVideoDevicePP", Assembly.GetExecutingAssembly());
        this.BackColor = SystemColors.Control;
    }

    public void SetVideoConfigOptions(int count, SDIVIDEOCONFIG[] configOptions)
    {
        // Only the array reference is kept, and count is not read because the marshaller already
        // sized the array from it.
        myConfigOptions = configOptions;
    }

    protected override void OnLoad(EventArgs args)
    {
        // The base load runs first; then exactly one builder runs for Preview, Print or Capture,
        // and any other mode adds no controls here.
        base.OnLoad(args);

        if (DeviceMode.Preview == myMode)
            OnLoadPreview();
        else if (DeviceMode.Print == myMode)
            OnLoadPrint();
        else if (DeviceMode.Capture == myMode)
            OnLoadCapture();
    }

    private void OnLoadPreview()
    {
        string defaultText = LRZ("lblDefaultPreviewFormat");
        LoadDefaultFormatCombo(0, defaultText);
    }

    private void OnLoadCapture()
    {
        string captureText = LRZ("lblCaptureFormat");
        string toffText = LRZ("lblTCOffset");
        string ttolText = LRZ("lblTCTolerance");

        // The combo takes the top of the page, and its bottom edge becomes the top of the first
        // slider row.
        int top = LoadDefaultFormatCombo(0, captureText);

        int toffLabelWidth = this.MeasureString(toffText, myOffLabel).Width + 4;
        int ttolLabelWidth = this.MeasureString(ttolText, myTolLabel).Width + 4;

        // Both labels get the wider measured text width, so the two bars start at the same x.
        int labelWidth = toffLabelWidth;
        if (labelWidth < ttolLabelWidth)
            labelWidth = ttolLabelWidth;
        
        int boxWidth = 42;

        top = PlaceSliderControls(top, labelWidth, boxWidth, myOffLabel, myOffBar, myOffBox);
        top = PlaceSliderControls(top, labelWidth, boxWidth, myTolLabel, myTolBar, myTolBox);

        myOffLabel.Text = toffText;
        myOffBox.Text = ToPercentage(myWorkingProps.CaptureTimecodeOffset).ToString();
        // The sliders work in hundredths: offset spans 0 to 400 (0.00 to 4.00) with ticks and
        // large steps of 40, and tolerance spans 0 to 100 with steps of 10.
        myOffBar.Minimum = ToPercentage(0);
        myOffBar.Maximum = ToPercentage(4);
        myOffBar.LargeChange = ToPercentage(4) / 10;
        myOffBar.SmallChange = 1;
        myOffBar.TickFrequency = ToPercentage(4) / 10;
        // Value is assigned after Minimum and Maximum, and TrackBar rejects anything outside that
        // range, so the stored offset must lie between 0 and 4.00 for the page to load.
        myOffBar.Value = ToPercentage(myWorkingProps.CaptureTimecodeOffset);

        myTolLabel.Text = ttolText;
        myTolBox.Text = ToPercentage(myWorkingProps.CaptureTimecodeTolerance).ToString();
        myTolBar.Minimum = ToPercentage(0);
        myTolBar.Maximum = ToPercentage(1);
        myTolBar.LargeChange = ToPercentage(1) / 10;
        myTolBar.SmallChange = 1;
        myTolBar.TickFrequency = ToPercentage(1) / 10;
        myTolBar.Value = ToPercentage(myWorkingProps.CaptureTimecodeTolerance);

        LoadRestampModeControls();
    }

    private void OnLoadPrint()
    {
        string recText = LRZ("lblRecEngageDelay");
        string toffText = LRZ("lblTCOffset");
        string ttolText = LRZ("lblTCTolerance");

        int recLabelWidth = this.MeasureString(recText, myRecLabel).Width + 4;
        int toffLabelWidth = this.MeasureString(toffText, myOffLabel).Width + 4;
        int ttolLabelWidth = this.MeasureString(ttolText, myTolLabel).Width + 4;

        // The label width is the widest of the three measured texts; widths of 90, 70 and 80 give
        // 90 for every row.
        int labelWidth = recLabelWidth;
        if (labelWidth < toffLabelWidth)
            labelWidth = toffLabelWidth;
        if (labelWidth < ttolLabelWidth)
            labelWidth = ttolLabelWidth;

        int boxWidth = 42;

        myRecLabel.Text = recText;
        myRecBox.Text = myWorkingProps.RecEngageDelay.ToString();
        // Record delay is shown unscaled from 0 to 30 with ticks every 5, so the stored delay must
        // fall in that range for the Value assignment.
        myRecBar.Minimum = 0;
        myRecBar.Maximum = 30;
        myRecBar.LargeChange = 5;
        myRecBar.SmallChange = 1;
        myRecBar.TickFrequency = 5;
        myRecBar.Value = (int)myWorkingProps.RecEngageDelay;

        myOffLabel.Text = toffText;
        myOffBox.Text = ToPercentage(myWorkingProps.PrintTimecodeOffset).ToString();
        myOffBar.Minimum = ToPercentage(0);
        myOffBar.Maximum = ToPercentage(4);
        myOffBar.LargeChange = ToPercentage(4) / 10;
        myOffBar.SmallChange = 1;
        myOffBar.TickFrequency = ToPercentage(4) / 10;
        myOffBar.Value = ToPercentage(myWorkingProps.PrintTimecodeOffset);

        myTolLabel.Text = ttolText;
        myTolBox.Text = ToPercentage(myWorkingProps.PrintTimecodeTolerance).ToString();
        myTolBar.Minimum = ToPercentage(0);
        myTolBar.Maximum = ToPercentage(1);
        myTolBar.LargeChange = ToPercentage(1) / 10;
        myTolBar.SmallChange = 1;
        myTolBar.TickFrequency = ToPercentage(1) / 10;
        myTolBar.Value = ToPercentage(myWorkingProps.PrintTimecodeTolerance);

        // Print mode has no combo, so its rows stack from the top of the client area.
        int top = 0;
        top = PlaceSliderControls(top, labelWidth, boxWidth, myRecLabel, myRecBar, myRecBox);
        top = PlaceSliderControls(top, labelWidth, boxWidth, myOffLabel, myOffBar, myOffBox);
        top = PlaceSliderControls(top, labelWidth, boxWidth, myTolLabel, myTolBar, myTolBox);
    }

    private int LoadDefaultFormatCombo(int top, string labelText)
    {
        // The label sits at a 4-pixel margin, and the combo is indented 16 pixels and is 32 pixels
        // narrower than the client area.
        int margin = 4;

        Size clientSize = ClientSize;

        Label defaultLabel = new Label();
        defaultLabel.AutoSize = true;
        defaultLabel.Text = labelText;
        defaultLabel.Location = new Point(margin, top + margin);
        defaultLabel.Size = new Size(clientSize.Width - 2 * margin, defaultLabel.Height);
        Controls.Add(defaultLabel);

        myDefaultFormatCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        myDefaultFormatCombo.Location = new Point(4 * margin, defaultLabel.Bottom + margin);
        myDefaultFormatCombo.Size = new Size(clientSize.Width - 8 * margin, myDefaultFormatCombo.Height);
        // Items are filled and the stored format selected before SelectedValueChanged is wired, so
        // loading does not count as an edit.
        PopulateDefaultFormatItems();
        UpdateDefaultFormatSelection();
        myDefaultFormatCombo.SelectedValueChanged += new EventHandler(this.HandleDefaultFormatChange);
        Controls.Add(myDefaultFormatCombo);

        return myDefaultFormatCombo.Bottom;
    }

    private int PlaceSliderControls(int top, int labelWidth, int boxWidth, Label label, TrackBar bar, TextBox box)
    {
        Size clientSize = ClientSize;

        label.AutoSize = false;
        label.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        label.TextAlign = ContentAlignment.MiddleLeft;

        bar.AutoSize = false;
        bar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        // Handlers are attached on every call, so each control set must be placed only once or its
        // handler would run more than once per event.
        bar.Scroll += new EventHandler(HandleTrackBarScroll);

        box.TextAlign = HorizontalAlignment.Right;
        box.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        box.Validating += new System.ComponentModel.CancelEventHandler(HandleTextBoxValidating);
        box.KeyPress += new KeyPressEventHandler(HandleTextBoxKeyPress);

        // The row is at least 38 pixels (the bar height used below) and at least the box height,
        // and each control is centered in a row that starts 4 pixels below top. For example, top 0
        // with a 23-pixel label and a 20-pixel box gives a 38-pixel row: the label sits at 11, the
        // bar at 4, the box at 13, and the next top is 42.
        int labelHeight = label.Height;
        int boxHeight = box.Height;
        int rowHeight = labelHeight;
        if (rowHeight < 38)
            rowHeight = 38;
        if (rowHeight < boxHeight)
            rowHeight = boxHeight;

        // Re-position label so it is centered vertically
        int labelTop = top + 4 + (rowHeight - labelHeight) / 2;
        int barTop = top + 4 + (rowHeight - 38) / 2;
        int boxTop = top + 4 + (rowHeight - boxHeight) / 2;
        int labelLeft = 4;
        // With a client width of 300, a 42-pixel box and a 100-pixel label, the box starts at 242,
        // the bar at 108, and the bar is 126 wide.
        int boxLeft = clientSize.Width - boxWidth - 16;
        int barLeft = labelLeft + labelWidth + 4;
        int barWidth = boxLeft - barLeft - 8;

        label.Location = new Point(labelLeft, labelTop);
        label.Size = new Size(labelWidth, labelHeight);
        Controls.Add(label);

        box.Location = new Point(boxLeft, boxTop);
        box.Size = new Size(boxWidth, boxHeight);
        Controls.Add(box);

        bar.Location = new Point(barLeft, barTop);
        bar.Size = new Size(barWidth, 38);
        Controls.Add(bar);

        return top + 4 + rowHeight;
    }

    private void LoadRestampModeControls()
    {
        Size clientSize = ClientSize;

        myRestampModeCheckBox = new CheckBox();
        // The checkbox sits 24 pixels above the bottom with 10-pixel side margins and is anchored
        // so it follows resizes.
        myRestampModeCheckBox.Location = new Point(10, clientSize.Height - 24);
        myRestampModeCheckBox.Size = new Size(clientSize.Width - 20, 24);
        myRestampModeCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        myRestampModeCheckBox.Text = LRZ("lblRestamp");
        // Any nonzero mode shows as checked, and the handler is wired after this so it does not
        // fire on load.
        myRestampModeCheckBox.Checked = (0 != myWorkingProps.RestampMode);
        myRestampModeCheckBox.CheckedChanged += new System.EventHandler(HandleRestampModeChange);
        Controls.Add(myRestampModeCheckBox);
    }

    private Size MeasureString(string s, Control c)
    {
        // Measures with the control's own font; ToSize truncates the fractional width, and callers
        // add 4 pixels.
        using (Graphics g = c.CreateGraphics())
        {
            SizeF size = g.MeasureString(s, c.Font);
            return size.ToSize();
        }
    }

    /// <summary>
    /// ToString supplies the text the combo shows, and ConfigID is read back when the selection
    /// changes.
    /// </summary>
    private class FormatItem
    {
        public string Display;
        public SDIVideoConfigID ConfigID;

        public FormatItem(string display, SDIVideoConfigID id)
        {
            Display = display;
            ConfigID = id;
        }

        public override string ToString()
        {
            return Display;
        }
    }
    
    private void PopulateDefaultFormatItems()
    {
        // Without config options the combo stays empty and no format can be chosen.
        if (null == myConfigOptions)
            return;

        ComboBox.ObjectCollection items = myDefaultFormatCombo.Items;

        for (int i = 0; i < myConfigOptions.Length; i++)
        {
            SDIVIDEOCONFIG videoConfig = myConfigOptions[i];
            // Entries are added in array order; unavailable ones are skipped, and capture mode
            // also drops the two DV variants.
            if (videoConfig.isAvailable)
            {
                if (DeviceMode.Capture == myMode)
                {
                    if (SDIVideoConfigID.SD_NTSC_DV == videoConfig.id)
                        continue;
                    if (SDIVideoConfigID.SD_PAL_DV == videoConfig.id)
                        continue;
                }
                items.Add(new FormatItem(ConfigIDToString(videoConfig.id), videoConfig.id));
            }
        }
    }

    private string ConfigIDToString(SDIVideoConfigID id)
    {
        // Known ids map to resource keys whose text is also the fallback label, while UNKNOWN, MAX
        // or undefined values show their enum name or number.
        switch (id)
        {
            case SDIVideoConfigID.SD_NTSC: return LRZ("720x486 NTSC");
            case SDIVideoConfigID.SD_PAL: return LRZ("720x576 PAL");
            case SDIVideoConfigID.SD_NTSC_DV: return LRZ("720x480 NTSC");
            case SDIVideoConfigID.SD_PAL_DV: return LRZ("720x570 PAL");
            case SDIVideoConfigID.HD_1080_PALi: return LRZ("1920x1080 50i");
            case SDIVideoConfigID.HD_1080_NTSCi: return LRZ("1920x1080 59.94i");
        }
        return id.ToString();
    }

    private void UpdateDefaultFormatSelection()
    {
        if (null == myDefaultFormatCombo)
            return;

        SDIVideoConfigID current;

        // The lock makes HandleDefaultFormatChange ignore the SelectedItem assignment.
        using (myIgnoreChanges.Lock())
        {
            // Preview and capture each read their own stored format, and other modes keep UNKNOWN;
            // if no item has the id, the selection is left as it was.
            current = SDIVideoConfigID.UNKNOWN;
            if (DeviceMode.Preview == myMode)
                current = myWorkingProps.DefaultPreviewFormatID;
            else if (DeviceMode.Capture == myMode)
                current = myWorkingProps.DefaultCaptureFormatID;

            foreach (FormatItem item in myDefaultFormatCombo.Items)
                if (item.ConfigID == current)
                {
                    myDefaultFormatCombo.SelectedItem = item;
                    break;
                }
        }
    }

    public override int SetObject(object pUnk)
    {
        // Any object other than DeviceProperties throws InvalidCastException here. Edits then go
        // to a clone until Apply, and OnLoad reads that clone, so this must come before loading.
        // It returns 0 (S_OK).
        this.myProps = (DeviceProperties)pUnk;
        this.myWorkingProps = (DeviceProperties)myProps.Clone();
        return 0;
    }

    /// <summary>
    /// DeviceModeFlags.All is passed whatever the current mode, and the working copy stays in use,
    /// so later edits continue from the applied values.
    /// </summary>
    public override int Apply()
    {
        // Save our working properties to the filter
        myProps.SetTo(DeviceModeFlags.All, myWorkingProps);

        return base.Apply();
    }

    private void HandleDefaultFormatChange(object sender, EventArgs args)
    {
        if (myIgnoreChanges.Locked)
            return;

        if (null == myDefaultFormatCombo)
            return;

        using (myIgnoreChanges.Lock())
        {
            // The combo holds only FormatItem entries; preview and capture store the id in their
            // own field, and any change marks the page dirty.
            FormatItem formatItem = (FormatItem)myDefaultFormatCombo.SelectedItem;

            if (DeviceMode.Preview == myMode)
                myWorkingProps.DefaultPreviewFormatID = formatItem.ConfigID;
            else if (DeviceMode.Capture == myMode)
                myWorkingProps.DefaultCaptureFormatID = formatItem.ConfigID;

            this.OnPageDirty();
        }
    }

    private void RecEngageChanged(uint delay)
    {
        // Only a different value goes to the setter, and both controls then show the value read
        // back from the working copy, which keeps the box and bar in step whichever one changed.
        if (delay != myWorkingProps.RecEngageDelay)
        {
            myWorkingProps.SetRecEngageDelay(delay);

            if (null != myRecBox)
                myRecBox.Text = myWorkingProps.RecEngageDelay.ToString();
            if (null != myRecBar)
                myRecBar.Value = (int)myWorkingProps.RecEngageDelay;

            this.OnPageDirty();
        }
    }

    private void TimecodeOffsetChanged(int offset)
    {
        // The comparison is in hundredths: typing 150 when the stored offset is 1.5 does nothing,
        // while 160 sends 1.6 to the current mode's setter. Modes other than Print and Capture
        // ignore the value.
        if (DeviceMode.Print == myMode)
        {
            // An unchanged value, or a nonzero result from the setter, leaves the controls and
            // dirty state untouched.
            if (offset != ToPercentage(myWorkingProps.PrintTimecodeOffset) && 0 == myWorkingProps.SetPrintTimecodeOffset(FromPercentage(offset)))
            {
                if (null != myOffBox)
                    myOffBox.Text = ToPercentage(myWorkingProps.PrintTimecodeOffset).ToString();
                if (null != myOffBar)
                    myOffBar.Value = ToPercentage(myWorkingProps.PrintTimecodeOffset);

                this.OnPageDirty();
            }
        }
        else if (DeviceMode.Capture == myMode)
        {
            if (offset != ToPercentage(myWorkingProps.CaptureTimecodeOffset) && 0 == myWorkingProps.SetCaptureTimecodeOffset(FromPercentage(offset)))
            {
                if (null != myOffBox)
                    myOffBox.Text = ToPercentage(myWorkingProps.CaptureTimecodeOffset).ToString();
                if (null != myOffBar)
                    myOffBar.Value = ToPercentage(myWorkingProps.CaptureTimecodeOffset);

                this.OnPageDirty();
            }
        }
    }

    private void TimecodeToleranceChanged(int tolerance)
    {
        // Follows the same flow as TimecodeOffsetChanged, applied to the current mode's tolerance.
        if (DeviceMode.Print == myMode)
        {
            if (tolerance != ToPercentage(myWorkingProps.PrintTimecodeTolerance) && 0 == myWorkingProps.SetPrintTimecodeTolerance(FromPercentage(tolerance)))
            {
                if (null != myTolBox)
                    myTolBox.Text = ToPercentage(myWorkingProps.PrintTimecodeTolerance).ToString();
                if (null != myTolBar)
                    myTolBar.Value = ToPercentage(myWorkingProps.PrintTimecodeTolerance);

                this.OnPageDirty();
            }
        }
        else if (DeviceMode.Capture == myMode)
        {
            if (tolerance != ToPercentage(myWorkingProps.CaptureTimecodeTolerance) && 0 == myWorkingProps.SetCaptureTimecodeTolerance(FromPercentage(tolerance)))
            {
                if (null != myTolBox)
                    myTolBox.Text = ToPercentage(myWorkingProps.CaptureTimecodeTolerance).ToString();
                if (null != myTolBar)
                    myTolBar.Value = ToPercentage(myWorkingProps.CaptureTimecodeTolerance);

                this.OnPageDirty();
            }
        }
    }

    private void HandleRestampModeChange(object sender, EventArgs args)
    {
        if (myIgnoreChanges.Locked)
            return;

        if (null == myRestampModeCheckBox)
            return;

        using (myIgnoreChanges.Lock())
        {
            // Stores 1 when checked and 0 when unchecked.
            if (myRestampModeCheckBox.Checked)
                myWorkingProps.RestampMode = 1;
            else
                myWorkingProps.RestampMode = 0;
            
            this.OnPageDirty();
        }
    }

    private void HandleTrackBarScroll(object sender, EventArgs args)
    {
        if (myIgnoreChanges.Locked)
            return;

        if (null == sender)
            return;

        using (myIgnoreChanges.Lock())
        {
            // The sender identifies which row moved, and each bar's Value is already in that row's
            // units.
            if (sender == myRecBar)
                RecEngageChanged((uint)myRecBar.Value);
            else if (sender == myOffBar)
                TimecodeOffsetChanged(myOffBar.Value);
            else if (sender == myTolBar)
                TimecodeToleranceChanged(myTolBar.Value);

        }
    }

    private void HandleTextBoxKeyPress(Object sender, KeyPressEventArgs args)
    {
        // Enter commits the text at once: it selects the text, runs the same validation with null
        // args, and marks the key handled so it goes no further.
        if ('\r' == args.KeyChar) 
        {
            TextBox box = sender as TextBox;
            if (null != box)
            {
                box.SelectAll();
                HandleTextBoxValidating(sender, null);
            }

            args.Handled = true;
        }
    }

    private void HandleTextBoxValidating(Object sender, System.ComponentModel.CancelEventArgs args)
    {
        if (myIgnoreChanges.Locked)
            return;

        if (null == sender)
            return;

        using (myIgnoreChanges.Lock())
        {
            // Parse errors (empty, non-numeric, out of range, or negative for the delay) and any
            // exception from the change methods reach the catch. From Validating this cancels and
            // keeps focus in the box; from Enter, with null args, the text is left as typed.
            try
            {
                if (sender == myRecBox)
                    RecEngageChanged(UInt32.Parse(myRecBox.Text));
                else if (sender == myOffBox)
                    TimecodeOffsetChanged(Int32.Parse(myOffBox.Text));
                else if (sender == myTolBox)
                    TimecodeToleranceChanged(Int32.Parse(myTolBox.Text));
            } 
            catch 
            {
                if (null != args)
                    args.Cancel = true;
            }
        }
    }

    private int ToPercentage(double val) 
    {
        // Rounds half up to hundredths for non-negative values, because the cast truncates toward
        // zero: 1.234 gives 123 and 0.125 gives 13.
        return (int)(val * 100 + 0.5);
    }

    private double FromPercentage(int val) 
    {
        // Inverse of ToPercentage: 125 becomes 1.25.
        return (val / 100.0);
    }

    public static void Main()
    {
        // The mode and object are set before ShowDialog because OnLoad reads both; no config
        // options are given, and print mode does not use them.
        PropertyPage pp = new PropertyPage(true);
        pp.SetMode(DeviceMode.Print);
        DeviceProperties props = new DeviceProperties();
        props.SetDllVersion(DecklinkDllVersion.Version_48);
        pp.SetObject(props);
        pp.ShowDialog();
    }
}


} // namespace Sony.Raldavo
