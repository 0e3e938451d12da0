using System.Collections.Generic;
using AnyMap.Geographics;

namespace AnyMap.Data.Relational
{
    /// <summary>
    /// Table of GeoGroups
    /// </summary>
    public sealed class GroupTable : Dictionary<int, GeoGroup>
    {
        private GeoProject Project;

        public GroupTable(GeoProject Project)
        {
            this.Project = Project;
        }

        /// <summary>
        /// Adds the group by its ID and extends the project's bounds by the group's.
        /// </summary>
        public void AddGroup(GeoGroup Group)
        {
            this.Add(Group.ID, Group);
            Project.Bounds.Extend(Group.Bounds);
        }
    }
}
