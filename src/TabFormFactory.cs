using System;

namespace Tabs4MDI
{
    internal class TabFormFactory : ITabFormFactory
    {
        public ITabForm Create(IntPtr mdiParentHwnd, ITabFormPresenterFactory presenterFactory, IWindowManagement windowMangement)
        {
            return new TabForm(mdiParentHwnd, presenterFactory, windowMangement);
        }
    }
}
