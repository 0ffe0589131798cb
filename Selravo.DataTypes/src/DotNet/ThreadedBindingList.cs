using System.ComponentModel;
using System.Threading;

namespace Selravo.DataTypes.DotNet
{
    /// <summary>
    /// BindingList that can be changed from any thread: when SynchronizationContext is set (e.g. to
    /// the one of the window that shows the list), its events are raised on that context, so bound
    /// controls are updated on their own thread. With no context (the default) the events are raised
    /// on the thread that changes the list.
    /// </summary>
    public class ThreadedBindingList<T> : BindingList<T>
    {
        public SynchronizationContext SynchronizationContext { get; set; }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            RaiseOnContext(() => base.OnListChanged(e));
        }

        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            RaiseOnContext(() => base.OnAddingNew(e));
        }

        private void RaiseOnContext(System.Action raise)
        {
            SynchronizationContext context = SynchronizationContext;
            if (context == null || context == SynchronizationContext.Current)
            {
                raise();
            }
            else
            {
                context.Send(_ => raise(), null);
            }
        }
    }
}
