/*
 * Groups a project's shapes by their value in one attribute column and rebuilds the group table
 * from scratch. Shapes are first bucketed by that value. A shape with no data row, or a row too
 * short for the column, gets "" from GetDataField, so all such shapes share one group. Each bucket
 * then becomes a GeoGroup, the column becomes primary and group label points are recomputed.
 */
using System.Collections.Generic;
using AnyMap.Geographics;
using AnyMap.Utils.Debug;
using System.Collections.ObjectModel;
using AnyMap.Data.Relational;

namespace AnyMap.Data
{
    public static class GroupController
    {
        public static void Grouping(GeoProject Project, int GroupColumnNum)
        {
            ShapeDataTable Data = Project.Data;
            GroupTable GTable = Project.GroupTable;
            ShapeTable Shapes = Project.ShapeTable;
            Dictionary<string, Collection<int>> GroupDictionary = new Dictionary<string, Collection<int>>();
            Collection<int> ShapeList;

            foreach (int i in Project.ShapeTable.Keys)
            {
                string GroupValue = Data.GetDataField(i, GroupColumnNum);
                if (!GroupDictionary.TryGetValue(GroupValue, out ShapeList))
                {
                    ShapeList = new Collection<int>();
                    GroupDictionary.Add(GroupValue, ShapeList);
                }
                ShapeList.Add(i);
            }

            // The table is cleared only after bucketing; group ids then count up from 0 in the
            // dictionary's key order.
            GTable.Clear();
            int GroupId = 0;

            foreach (string GroupName in GroupDictionary.Keys)
            {
                GeoGroup Group = new GeoGroup(GroupId++, GroupName);
                if (GroupDictionary.TryGetValue(GroupName, out ShapeList))
                {
                    foreach (int k in ShapeList)
                    {
                        Group.AddShape(Shapes.GetShape(k));
                    }
                    GTable.AddGroup(Group);
                }
            }
            Project.DataFormat.SetPrimaryColumn(GroupColumnNum);
            // Runs last because it reads the groups just added to GTable.
            Project.CalculateLabelPointsToGroups();
        }
    }
}
