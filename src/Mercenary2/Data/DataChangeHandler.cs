using System.Collections.Generic;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 持久数据发生变化后的数据改变事件处理器
    /// </summary>
    public delegate void DataChangeHandler(LJData data, List<LJDtOperationParam> changeParams);
}
