/*
 * Turns CalendarTypeEnum values into the lowercase strings "week" and "month", which match values
 * listed for SettingsTimeline.Type.
 */
namespace LANDELIN.Mobiscroll.Blazor.Models;

public static class CalendarTypeEnumValue
{
    public static readonly string Week = "week";
    public static readonly string Month = "month";

    /// <summary>
    /// Only Week maps to "week"; Month and any undefined cast value, such as (CalendarTypeEnum)5,
    /// fall through to "month".
    /// </summary>
    public static string Translate(CalendarTypeEnum type) => type switch
    {
        CalendarTypeEnum.Week => CalendarTypeEnumValue.Week,
        _ => CalendarTypeEnumValue.Month
    };
}

public enum CalendarTypeEnum
{
    Week,
    Month
}
