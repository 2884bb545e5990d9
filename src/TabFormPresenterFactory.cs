using System;

namespace Tabs4MDI
{
    internal class TabFormPresenterFactory : ITabFormPresenterFactory
    {
        public ITabFormPresenter Create(ITabForm tabForm, IntPtr hwnd, IWindowManagement windowManagement)
        {
            return new TabFormPresenter(tabForm, hwnd, windowManagement);
        }
    }
}
