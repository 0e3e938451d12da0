/*
 * Holds the current project; IsLoaded reports whether one is set and Flush clears it.
 */
using AnyMap.Geographics;

namespace AnyMap.Intermediate
{
    public sealed class Workbench
    {
        public GeoProject Project;

        public bool IsLoaded
        {
            get { return (Project != null); }
        }

        public void Flush()
        {
            Project = null;
        }
    }
}
