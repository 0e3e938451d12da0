/*
 * Event data for starting a named progress phase, giving the range of its major counter from
 * MajorMin to MajorMax.
 */
namespace AnyMap.Intermediate
{
    public sealed class ProgressStartEventArgs
    {
        public string ProgressName;
        public int MajorMin, MajorMax;
        public ProgressStartEventArgs(string ProgressName, int MajorMin, int MajorMax)
        {
            this.ProgressName = ProgressName;
            this.MajorMin = MajorMin;
            this.MajorMax = MajorMax;
        }
    }
}
