using System;

namespace Tabs4MDI
{
    internal class TabFormFactory : ITabFormFactory
    {
        public ITabForm Create(IntPtr mdiParentHwnd, ITabFormPresenterFactory presenterFactory, IWindowManagement windowManagement)
        {
            return new TabForm(mdiParentHwnd, presenterFactory, windowManagement);
        }
    }
}
