using System.Collections.Generic;

namespace AnyMap.IO.MetaModel
{
    /// <summary>
    /// Дополнительный класс, описывающий формат и разметку атрибутов фигур
    /// </summary>
    public sealed class MetaDataFormat:Dictionary<int,string>
    {
    }
}
