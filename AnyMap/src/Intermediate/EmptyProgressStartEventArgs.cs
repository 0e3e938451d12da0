/*
 * Event data for starting a named progress phase that has no numeric range.
 */
namespace AnyMap.Intermediate
{
    public sealed class EmptyProgressStartEventArgs
    {
        public string ProgressName;

        public EmptyProgressStartEventArgs(string ProgressName)
        {
            this.ProgressName = ProgressName;
        }
    }
}
