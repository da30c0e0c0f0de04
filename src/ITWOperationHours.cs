using System.Collections.Generic;
using Welririx.Core;

namespace Welririx.Billing
{
    /// <summary>
    /// The opening hours of one weekday, as one stored row.
    /// </summary>
    public interface ITWOperationHours
    {
        int TWOperationHoursKey { get; set; }
        int OrderID { get; set; }
        string DayName { get; set; }
        string OpenHour { get; set; }
        string CloseHour { get; set; }

        Result Clear();
        Result LoadByKey();
        Result Add();
        Result Update();
        Result Delete();
    }

    /// <summary>
    /// Every stored weekday, in display order.
    /// </summary>
    public interface ITWOperationHoursCollection : IEnumerable<ITWOperationHours>
    {
        Result Clear();
        Result Load();
    }
}
