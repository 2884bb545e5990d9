using System;

namespace Tabs4MDI
{
    /// <summary>
    /// Connects one tab form to the MDI host window it lies over. Disposing it detaches it.
    /// </summary>
    internal interface ITabFormPresenter : IDisposable
    {
    }
}
