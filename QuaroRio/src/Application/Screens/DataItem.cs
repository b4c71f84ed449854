using System.Collections.Generic;

namespace QuaroRio.Application.Screens
{
    /// <summary>
    /// The rows of one store tab.
    /// </summary>
    public class DataItem
    {
        public List<RowItem> items = new List<RowItem>();
    }
}
