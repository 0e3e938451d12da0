/*
 * Base for builders that report progress: SetEventDispatcher stores the dispatcher that subclasses
 * raise events on.
 */
using AnyMap.Intermediate;

namespace AnyMap.IO
{
    public class EventDispatcherContainer
    {
        protected EventDispatcher EventDispatcher;

        public void SetEventDispatcher(EventDispatcher EventDispatcher)
        {
            this.EventDispatcher = EventDispatcher;
        }
    }
}
