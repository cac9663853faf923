namespace LANDELIN.Mobiscroll.Blazor.Models;


using System.Text.Json.Serialization;

/// <summary>
/// Root options object serialized to JSON for the calendar; each property's JSON name is the option
/// key the script side reads, so renaming a JsonPropertyName changes behavior.
/// </summary>
public class Settings
{
    [JsonPropertyName("view")]
    public SettingsView? View { get; set; }

    [JsonPropertyName("resources")]
    public IEnumerable<CalendarResources>? Resources { get; set; }

    [JsonPropertyName("data")]
    public IEnumerable<CalendarEvent>? Data { get; set; }

    [JsonPropertyName("height")]
    public int? Height { get; set; }

    [JsonPropertyName("min")]
    public DateTime? MinDate { get; set; }

    [JsonPropertyName("max")]
    public DateTime? MaxDate { get; set; }

    [JsonPropertyName("debug")]
    public bool Debug { get; set; } = false;

    /// <summary>
    /// Defaults to true, so multiple events can be selected unless turned off.
    /// </summary>
    [JsonPropertyName("selectMultipleEvents")]
    public bool SelectMultipleEvents { get; set; } = true;

    /// <summary>
    /// Defaults to the server's local time when the object is built, not the viewer's, so a client
    /// in another zone may open on a different day.
    /// </summary>
    [JsonPropertyName("selectedDate")]
    public DateTime? SelectedDate { get; set; } = DateTime.Now;

    /// <summary>
    /// Theme and variant are passed through as plain strings; no check is made against the allowed
    /// names.
    /// </summary>
    [JsonPropertyName("theme")]
    public string Theme { get; set; } = "material";

    [JsonPropertyName("themeVariant")]
    public string ThemeVariant { get; set; } = "light";

    [JsonPropertyName("edit")]
    public bool EditMode { get; set; } = false;

    [JsonPropertyName("colors")]
    public IEnumerable<SettingsColor>? Colors { get; set; }

    [JsonPropertyName("selectedEvents")]
    public IEnumerable<CalendarEvent>? SelectedEvents { get; set; }
}

/// <summary>
/// Only a timeline view is modeled; a null SettingsTimeline leaves the view without a type.
/// </summary>
public class SettingsView
{
    [JsonPropertyName("timeline")]
    public SettingsTimeline? SettingsTimeline { get; set; }
}

public class SettingsTimeline
{
    /// <summary>
    /// Possible values: 'day'|'week'|'5day'|'10day'|'month'|'quarter'|'semester'|'year'|'schedule'|'agenda'|'eventlist'|'timeline'  
    /// Default: 'month'
    /// </summary>
    [JsonPropertyName("type")]
    public string Type { get; set; } = "month";

    /// <summary>
    /// The first day of the week. Will be ignored if you've specified it in the seasonStart or seasonEnd.
    /// JavaScript is zero based, 0 = Sunday, 1 = Monday, etc...
    /// Only relevant if you use days in the view type, and it is not the first day of the week.
    /// Default: 0
    /// </summary>
    [JsonPropertyName("startDay")]
    public int StartDay { get; set; } = 0;

    /// <summary>
    /// The last day of the week. Will be ignored if you've specified it in the seasonStart or seasonEnd.
    /// JavaScript is zero based, 0 = Sunday, 6 = Satuday.
    /// Only relevant if you use days in the view type, and it is not the last day of the week.
    /// Default: 6
    /// </summary>
    [JsonPropertyName("endDay")]
    public int EndDay { get; set; } = 6;

    /// <summary>
    /// Shows an event list below the passed event. Only applies to when the type is set to timeline, and the size is set to 1.
    /// Default: false
    /// </summary>
    [JsonPropertyName("eventList")]
    public bool EventList { get; set; } = false;

    /// <summary>
    /// Week numbers, the current-time indicator and virtual scrolling all start on, unlike most
    /// other flags here, which start off.
    /// </summary>
    [JsonPropertyName("weekNumbers")]
    public bool WeekNumbers { get; set; } = true;

    /// <summary>
    /// Number of Type units shown at once; 1 with Type "month" shows a single month.
    /// </summary>
    [JsonPropertyName("size")]
    public int Size { get; set; } = 1;

    [JsonPropertyName("currentTimeIndicator")]
    public bool CurrentTimeIndicator { get; set; } = true;

    /// <summary>
    /// Possible values: 'equal'|'small'|'full'
    /// Default: 'equal'
    /// </summary>
    [JsonPropertyName("rowHeight")]
    public string RowHeight { get; set; } = "equal";

    [JsonPropertyName("virtualScroll")]
    public bool VirtualScroll { get; set; } = true;
}

/// <summary>
/// One calendar entry; the id is serialized as "id" and starts as an empty string, so events left
/// unset all share the same id.
/// </summary>
public class CalendarEvent
{
    [JsonPropertyName("start")]
    public DateTime? Start { get; set; }

    [JsonPropertyName("tooltip")]
    public string? Tooltip { get; set; }

    [JsonPropertyName("end")]
    public DateTime? End { get; set; }

    [JsonPropertyName("color")]
    public string? Color { get; set; }

    [JsonPropertyName("allDay")]
    public bool? AllDay { get; set; }

    [JsonPropertyName("cssClass")]
    public string? CssClass { get; set; }

    [JsonPropertyName("id")]
    public string ModelId { get; set; } = "";

    [JsonPropertyName("title")]
    public string Title { get; set; } = "";

    /// <summary>
    /// Holds a resource ModelId; an empty string matches no resource unless one has an empty id.
    /// </summary>
    [JsonPropertyName("resource")]
    public string Resource { get; set; } = "";

    [JsonPropertyName("selected")]
    public bool? Selected { get; set; }

    [JsonPropertyName("resize")]
    public bool Resize { get; set; } = false;

    /// <summary>
    /// Default: true
    /// </summary>
    [JsonPropertyName("editable")]
    public bool Editable { get; set; } = true;

    /// <summary>
    /// Starts as an empty set, so callers can add classes without a null check; duplicate class
    /// names are dropped by the set.
    /// </summary>
    [JsonPropertyName("customCssClassList")]
    public HashSet<string> CustomCssClassList { get; set; } = new HashSet<string>();
}

/// <summary>
/// Resource row; nesting is held in Children, while ParentId is a separate, optional link that is
/// not derived from Children.
/// </summary>
public class CalendarResources
{
    /// <summary>
    /// This is just a placeholder. Any time you reference your resources you will use this id.
    /// </summary>
    [JsonPropertyName("id")]
    public string ModelId { get; set; } = "";

    [JsonPropertyName("name")]
    public string Name { get; set; } = "";

    [JsonPropertyName("collapsed")]
    public bool Collapsed { get; set; } = false;

    [JsonPropertyName("eventCreation")]
    public bool EventCreation { get; set; } = false;

    /// <summary>
    /// Kept as a string and passed through unchanged, so any number formatting is the caller's job.
    /// </summary>
    [JsonPropertyName("total")]
    public string Total { get; set; } = "";

    [JsonPropertyName("readonly")]
    public bool Readonly { get; set; } = false;

    [JsonPropertyName("checked")]
    public bool IsChecked { get; set; } = false;

    [JsonPropertyName("children")]
    public IEnumerable<CalendarResources>? Children { get; set; }

    [JsonPropertyName("parentId")]
    public string? ParentId { get; set; }

    /// <summary>
    /// Free-form string pairs that travel with the resource.
    /// </summary>
    [JsonPropertyName("data")]
    public Dictionary<string, string>? Data { get; set; }

}

/// <summary>
/// Colored or highlighted time range; either Date or Start and End set the span, and Recurring can
/// repeat it.
/// </summary>
public class SettingsColor
{
    [JsonPropertyName("allDay")]
    public bool? AllDay { get; set; }

    [JsonPropertyName("date")]
    public DateTime? Date { get; set; }

    [JsonPropertyName("start")]
    public DateTime? Start { get; set; }

    [JsonPropertyName("end")]
    public DateTime? End { get; set; }

    [JsonPropertyName("background")]
    public string? Background { get; set; }

    [JsonPropertyName("highlight")]
    public string? Highlight { get; set; }

    /// <summary>
    /// Null means the range applies only to its own dates.
    /// </summary>
    [JsonPropertyName("recurring")]
    public SettingsRecurring? Recurring { get; set; }

    /// <summary>
    /// Resource id
    /// </summary>
    [JsonPropertyName("resource")]
    public IEnumerable<string>? Resource { get; set; }

    /// <summary>
    /// week view cell time
    /// </summary>
    [JsonPropertyName("slot")]
    public string? Slot { get; set; }
    [JsonPropertyName("textColor")]
    public string? TextColor { get; set; }

    [JsonPropertyName("title")]
    public string? Title { get; set; }

    [JsonPropertyName("cssClass")]
    public string? CssClass { get; set; }
}

/// <summary>
/// Recurrence rule for a colored range; every field but Repeat and WeekDays is nullable so unset
/// parts can be left empty.
/// </summary>
public class SettingsRecurring
{
    /// <summary>
    /// Single or array with the days on which the event should repeat on. Values: 1-31 for month repeat type, 1-7 for week repeat type.
    /// </summary>
    [JsonPropertyName("day")]
    public int? Day { get; set; }

    /// <summary>
    /// Single or array with months on which the event should repeat on. Values: 1-12.
    /// </summary>
    [JsonPropertyName("month")]
    public int? Month { get; set; }

    /// <summary>
    /// Weeks below which the repetition should be excluded from, works only with "week" repeat type. Values: "SU", "MO", "TU", "WE", "TH", "FR", "SA"
    /// </summary>
    [JsonPropertyName("weekStart")]
    public string? WeekStart { get; set; }

    /// <summary>
    /// The nth occurrence of the selected weekday in week or month repeat type. Values: any number, negative number means counting from the back.
    /// </summary>
    [JsonPropertyName("pos")]
    public int? Pos { get; set; }

    /// <summary>
    /// Count of total iterations.
    /// </summary>
    [JsonPropertyName("count")]
    public int? Count { get; set; }

    /// <summary>
    /// The first disallowed iteration.
    /// </summary>
    [JsonPropertyName("from")]
    public DateTime? FromDate { get; set; }

    /// <summary>
    /// Last allowed date: the recurrence ends on it.
    /// </summary>
    [JsonPropertyName("until")]
    public DateTime? UntilDate { get; set; }

    /// <summary>
    /// The amount of "repeat" intervals between different recurrences.
    /// </summary>
    [JsonPropertyName("interval")]
    public int? Interval { get; set; }

    /// <summary>
    /// Defaults to a weekly repeat on "SU,SA", so a new rule marks weekends unless both are
    /// changed.
    /// </summary>
    [JsonPropertyName("repeat")]
    public string Repeat { get; set; } = "weekly";

    /// <summary>
    /// Comma-separated two-letter day codes in one string, not a list.
    /// </summary>
    [JsonPropertyName("weekDays")]
    public string WeekDays { get; set; } = "SU,SA";
}

/// <summary>
/// Data returned when a cell is clicked; Resource is empty when the click carries no resource.
/// </summary>
public class OnCellClickData
{
    [JsonPropertyName("date")]
    public DateTime? Date { get; set; }

    [JsonPropertyName("resource")]
    public string Resource { get; set; } = "";

    [JsonPropertyName("selected")]
    public bool? Selected { get; set; }
}

/// <summary>
/// Data returned when an event is clicked; Event is null if none was sent back.
/// </summary>
public class OnEventClickData
{
    [JsonPropertyName("date")]
    public DateTime? Date { get; set; }

    [JsonPropertyName("resource")]
    public string Resource { get; set; } = "";

    [JsonPropertyName("event")]
    public CalendarEvent? Event { get; set; }

    [JsonPropertyName("selected")]
    public bool? Selected { get; set; }
}
