using System.Collections.Generic;

namespace AnyMap.Data.Relational
{
    /// <summary>
    /// Таблица атрибутов фигур
    /// </summary>
    public sealed class ShapeDataTable : Dictionary<int, string[]>
    {
        /// <summary>
        /// Устанавливает значения атрибутов для фигуры
        /// </summary>
        /// <param name="ShapeId"></param>
        /// <param name="Data"></param>
        public void SetData(int ShapeId, string[] Data)
        {
            this.Add(ShapeId, Data);
        }
        /// <summary>
        /// Возвращает значение атрибута
        /// </summary>
        /// <param name="ShapeId"></param>
        /// <param name="ColumnId"></param>
        /// <returns></returns>
        public string GetDataField(int ShapeId, int ColumnId)
        {
            string[] Values;
            // A missing shape or a short row yields the empty string rather than throwing.
            if (!this.TryGetValue(ShapeId, out Values)) return "";
            if (Values.Length <= ColumnId) return "";
            return Values[ColumnId];
        }
    }
}
