namespace Sony.RaldaVo.Decklink
{

using System;
using System.Windows.Forms;

/////////////////////////////////////////////////////////////////////////
// ManagedPropertyPage
/////////////////////////////////////////////////////////////////////////
/// <summary>
/// The page's base: a Form that the host drives through IManagedPropertyPage. Each method
/// returns 0 (S_OK).
/// </summary>
public class ManagedPropertyPage : Form, IManagedPropertyPage
{
    private const int WS_CHILD = 0x40000000;
    private const int WS_POPUP = unchecked((int)0x80000000);

    protected DeviceMode myMode = DeviceMode.None;
    private IManagedPropertyPageSite mySite = null;
    private bool myDirty = false;
    /// <summary>
    /// The host's window while the page is active; the page's window is created as its child.
    /// </summary>
    private IntPtr myParentHandle = IntPtr.Zero;

    /// <summary>
    /// The page as a host embeds it: no border, no caption, no taskbar entry.
    /// </summary>
    public ManagedPropertyPage()
        : this(false)
    {
    }

    /// <summary>
    /// With isTest the page is an ordinary top-level dialog.
    /// </summary>
    public ManagedPropertyPage(bool isTest)
    {
        if (!isTest)
        {
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            ShowInTaskbar = false;
        }
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            if (IntPtr.Zero != myParentHandle)
            {
                cp.Parent = myParentHandle;
                cp.Style = (cp.Style & ~WS_POPUP) | WS_CHILD;
            }
            return cp;
        }
    }

    protected void OnPageDirty()
    {
        myDirty = true;
        if (null != mySite)
            mySite.OnPageDirty();
    }

    public int SetPageSite(IManagedPropertyPageSite pSite)
    {
        mySite = pSite;
        return 0;
    }

    public int GetPageHandle(ref IntPtr hwndPage)
    {
        hwndPage = Handle;
        return 0;
    }

    /// <summary>
    /// Creates the page's window as a child of hwndParent. A native parent is named through
    /// CreateParams; a managed one also becomes the page's Parent, so that its focus and keyboard
    /// handling reach the page. The page loads when it is shown.
    /// </summary>
    public int ActivatePage(IntPtr hwndParent, int left, int top, int right, int bottom, bool vbModal)
    {
        myParentHandle = hwndParent;
        TopLevel = false;
        Control host = Control.FromHandle(hwndParent);
        if (null != host)
            Parent = host;
        SetBounds(left, top, right - left, bottom - top);
        CreateHandle();
        return 0;
    }

    public int DeactivatePage()
    {
        DestroyHandle();
        Parent = null;
        myParentHandle = IntPtr.Zero;
        return 0;
    }

    public int GetPageTitle(ref string ppszTitle)
    {
        ppszTitle = Text;
        return 0;
    }

    public int GetPageSize(ref int pWidth, ref int pHeight)
    {
        pWidth = Width;
        pHeight = Height;
        return 0;
    }

    public virtual int SetObject(object pUnk)
    {
        return 0;
    }

    public int ShowPage()
    {
        Show();
        return 0;
    }

    public int HidePage()
    {
        Hide();
        return 0;
    }

    public int MovePage(int left, int top, int right, int bottom)
    {
        SetBounds(left, top, right - left, bottom - top);
        return 0;
    }

    public int IsPageDirty()
    {
        return myDirty ? 0 : 1;
    }

    public virtual int Apply()
    {
        myDirty = false;
        return 0;
    }

    public int SetMode(DeviceMode mode)
    {
        myMode = mode;
        return 0;
    }
}

} // namespace Sony.Raldavo
