using System;

namespace Reference.Common
{
    /// <summary>
    /// Builds an anonymous object whose two properties are named total and rows, carrying the
    /// values passed in unchanged.
    /// </summary>
    public class UIHelper
    {
        public static Object DataGridLoadData(int total, Object rows)
        {
            var jsonObj = new
            {
                total,
                rows
            };

            return jsonObj;
        }
    }
}
