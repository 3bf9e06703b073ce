namespace Sony.RaldaVo.Decklink
{

using System;

/////////////////////////////////////////////////////////////////////////
// HandlerLock
/////////////////////////////////////////////////////////////////////////
/// <summary>
/// Counts the locks taken and not yet disposed, so that nested locks keep it locked until the
/// outermost one is released.
/// </summary>
public class HandlerLock
{
    private int myCount = 0;

    public bool Locked
    {
        get { return 0 < myCount; }
    }

    public IDisposable Lock()
    {
        myCount++;
        return new Releaser(this);
    }

    private class Releaser : IDisposable
    {
        private HandlerLock myOwner;

        public Releaser(HandlerLock owner)
        {
            myOwner = owner;
        }

        public void Dispose()
        {
            myOwner.myCount--;
        }
    }
}

} // namespace Sony.Raldavo
