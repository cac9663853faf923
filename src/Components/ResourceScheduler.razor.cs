/*
 * Hosts a JavaScript resource timeline inside a Blazor component and passes calls in both
 * directions. Rendering writes a stylesheet and one empty div whose id comes from SuffixId. After
 * the first render, the component creates a .NET object reference, initializes the script against
 * that id, loads Events and wires header clicks. Public methods push settings, events, navigation
 * and selection state to the script, and most of them name the div's id. The script calls back
 * into the JSInvokable methods, which forward to the matching EventCallback when a handler is
 * bound, and disposal tears the script instance down.
 */
using LANDELIN.Mobiscroll.Blazor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LANDELIN.Mobiscroll.Blazor.Components
{
    public class ResourceScheduler : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// EditorRequired only produces a design-time warning, and the default instance keeps
        /// Settings non-null when the parameter is omitted.
        /// </summary>
        [Parameter,EditorRequired]
        public Settings Settings { get; set; } = new();
        /// <summary>
        /// The default is a fresh Guid in N format (32 hex digits, no hyphens), so each instance
        /// without an explicit value gets its own element id, while two instances given the same
        /// value would share one id.
        /// </summary>
        [Parameter]
        public string SuffixId { get; set; } = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Every call that targets a specific timeline passes this id, so it must stay equal to the
        /// id written on the div in BuildRenderTree.
        /// </summary>
        private string CalendarId => $"calendar-timeline-{SuffixId}";
        [Parameter]
        public bool Debug { get; set; }
        [Parameter]
        public IEnumerable<CalendarEvent>? Events { get; set; }
        [Parameter]
        public string? HeaderText { get; set; }
        [Parameter]
        public EventCallback<OnCellClickData> OnCellClick { get; set; }
        [Parameter]
        public EventCallback<OnEventClickData> OnEventClick { get; set; }
        [Parameter]
        public EventCallback<(DateTime date, bool isChecked)> OnSelectDay { get; set; }
        [Parameter]
        public EventCallback<bool> OnResourceHeaderClick { get; set; }
        [Parameter]
        public EventCallback<(string resourceId, bool isChecked)> OnSelectResource { get; set; }
        [Parameter]
        public EventCallback<(string resourceId, bool isExpand)> OnResourceToggle { get; set; }
        [Parameter]
        public string? Style { get; set; }
        [Parameter]
        public string? Class { get; set; }
        /// <summary>
        /// Milliseconds handed to Task.Delay in StartTimerAsync; zero or a negative value skips the
        /// timer on first render.
        /// </summary>
        [Parameter]
        public int LoadDelayTime { get; set; }
        [Inject]
        IJSRuntime JS { get; set; }
        /// <summary>
        /// Stays null until the first render, and DisposeAsync relies on that to tell whether the
        /// script was ever initialized.
        /// </summary>
        private DotNetObjectReference<ResourceScheduler>? dotNetReference { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The stylesheet is written verbatim on every render, ahead of the host div, and many
            // of its rules are scoped under md-resource-header-template, which the div's class
            // always carries.
            builder.AddMarkupContent(0, "<style>@import url('https://fonts.googleapis.com/css2?family=Poppins:wght@400;500;700&display=swap');\n\n\n    .mbsc-font {\n        font-size: 14px;\n        font-family: 'Poppins' !important;\n    }\n\n    .mbsc-timeline-parent {\n        background: unset;\n    }\n\n    .mbsc-material.mbsc-timeline-column {\n        border-color: rgba(218, 220, 224, 0.3);\n    }\n\n    .mbsc-material.mbsc-timeline-header-week {\n        border-color: rgba(218, 220, 224, 0.3);\n        height: 34px;\n    }\n\n    .mbsc-material.mbsc-timeline-header {\n        border-color: rgba(218, 220, 224, 0.3);\n    }\n\n    .mbsc-material.mbsc-timeline-resource-col {\n        border-color: rgba(218, 220, 224, 0.3);\n    }\n\n    .mbsc-material.mbsc-timeline-header-date {\n        border-color: rgba(218, 220, 224, 0.0);\n        height: 60px;\n        border-bottom-color: rgba(218, 220, 224, 0.3);\n    }\n\n    .mbsc-material.mbsc-timeline-column {\n        width: 50px;\n    }\n\n    .mbsc-material.mbsc-timeline-footer-date {\n        border-color: rgba(218, 220, 224, 0.3);\n    }\n\n    .mbsc-material.mbsc-timeline-day {\n        width: 50px;\n    }\n\n    .mbsc-material.mbsc-timeline-row {\n        height: 50px;\n        border-color: rgba(218, 220, 224, 0.3);\n    }\n\n    .md-date-footer {\n        font-size: 14px;\n        font-weight: 600;\n        text-align: center;\n        line-height: 26px;\n    }\n\n    .mbsc-timeline-parent {\n        height: 32px;\n    }\n\n    .md-resource-header-template .mbsc-timeline-resource-col {\n        width: 250px;\n    }\n\n    .md-resource-header-template .mbsc-timeline-resource-header,\n    .md-resource-header-template .mbsc-timeline-resource-title {\n        padding: 0;\n    }\n\n    .md-resource-header-template .mbsc-timeline-resource-title {\n        height: 100%;\n    }\n\n    .md-resource-header-template-cont {\n        line-height: 50px;\n        height: 100%;\n        display: flex;\n        flex-direction: row;\n        flex-wrap: nowrap;\n        justify-content: space-between;\n        align-items: center;\n        align-content: stretch;\n    }\n\n    .md-resource-header-template-name {\n        height: 100%;\n        padding: 0 5px;\n        font-weight: 500;\n        font-size: 14px;\n        text-overflow: ellipsis;\n        overflow: hidden;\n        white-space: nowrap;\n    }\n\n    .md-resource-header-template-seats {\n        width: 50px;\n        height: 100%;\n        padding: 0 5px;\n        text-align: right;\n    }\n\n    .md-resource-header-template-title {\n        font-weight: 500;\n        line-height: 50px;\n    }\n\n    .mbsc-material.mbsc-schedule-event {\n        color: #333;\n        text-align: center;\n        padding: 0;\n        height: 50px;\n    }\n\n    .render-day {\n        font-size: 14px;\n        font-weight: 400;\n        text-align: center;\n        line-height: 15px;\n        padding-top: 16px;\n        &.edit\n\n    {\n        padding-top: 4px;\n    }\n\n    }\n\n    .render-event {\n        font-size: 16px;\n        font-weight: 300;\n        text-align: center;\n    }\n\n    .render-week {\n        font-size: 12px;\n        font-weight: 500;\n        text-align: center;\n        height: 48px;\n    }\n\n    .md-timeline-template-event {\n        height: 48px !important;\n        &.selected\n\n    {\n        border: 1px solid rgba(12, 65, 255, 1);\n    }\n\n    }\n\n    .md-timeline-template-event-cont {\n        height: 48px !important;\n        line-height: 48px !important;\n    }\n\n    .mbsc-timeline-resource-icon.mbsc-ltr {\n        height: 40px;\n    }\n\n    .mbsc-timeline-resource-header {\n        display: flex;\n        flex-direction: row;\n        flex-wrap: nowrap;\n        justify-content: space-between;\n        align-items: stretch;\n        align-content: center\n    }\n\n    .md-resource-header-template-title-blue {\n        display: flex;\n        flex-direction: row;\n        flex-wrap: nowrap;\n        justify-content: space-between;\n        align-items: stretch;\n        align-content: center;\n        background: rgba(12, 65, 255, 1);\n        padding: 8px;\n        color: #FFF;\n        width: 100%;\n    }\n\n    .mbsc-timeline-header-week-text {\n        line-height: 34px;\n    }\n\n    .mbsc-calendar-controls {\n        min-height: 0px !important;\n        padding: 0px !important;\n    }\n\n</style>\n\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "id", CalendarId);
            // A null Style is left off the element, because the string overload of AddAttribute
            // omits null values on elements.
            builder.AddAttribute(3, "style", Style);
            // The fixed prefix keeps the scoped style rules applying; a null Class leaves just the
            // prefix with a trailing space.
            builder.AddAttribute(4, "class", "md-resource-header-template " + Class);
            // Nothing is rendered inside the div, and the script initialized after render fills
            // it.
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs once, after the div exists in the DOM, because the script needs the element
            // with CalendarId to attach to.
            if (firstRender)
            {
                // Created before init so the script receives it and can call the JSInvokable
                // methods back.
                dotNetReference = DotNetObjectReference.Create(this);

                // Debug can only switch the flag on in the Settings object; a false Debug leaves
                // whatever Settings.Debug already holds.
                if (Debug)
                    Settings.Debug = true;

                await JS.InvokeVoidAsync("initMobiscrollTimeline", dotNetReference, CalendarId, Settings);
                // Sent after init because the events target the timeline created for CalendarId; a
                // null Events goes over as JSON null.
                await JS.InvokeVoidAsync("setEvents", CalendarId, Events);
                // Awaiting the timer here delays the header wiring below by LoadDelayTime
                // milliseconds.
                if (LoadDelayTime > 0)
                {
                    await StartTimerAsync();
                }
                // Passing null when nobody listens means the header click is not wired back to .NET.
                await JS.InvokeVoidAsync("initializeCalendarOnClickHeader", OnResourceHeaderClick.HasDelegate ? dotNetReference : null,HeaderText); 
                
            }
            await base.OnAfterRenderAsync(firstRender);
        }
        /// <summary>
        /// Time starts at 1 and is decremented inside the loop, so the body runs exactly once: one
        /// StateHasChanged, then one wait of LoadDelayTime.
        /// </summary>
        public async Task StartTimerAsync()
        {
            int Time = 1;
            while (Time > 0)
            {
                Time--;
                StateHasChanged();
                await Task.Delay(LoadDelayTime);
            }
        }
        public async ValueTask DisposeAsync()
        {
            // The reference is non-null only after the first render, so a component disposed
            // before rendering makes no JS call.
            if (dotNetReference is not null)
            {
                await JS.InvokeVoidAsync("destroyCalendar", CalendarId);
                // Released after destroyCalendar so the script holds a live reference while it
                // tears down; calls through it after Dispose fail.
                dotNetReference?.Dispose();
            }
        }

        /// <summary>
        /// The script calls this by the identifier onCellClick, not by the C# name, so changing the
        /// identifier breaks the binding.
        /// </summary>
        [JSInvokable("onCellClick")]
        public void JSonCellClick(OnCellClickData e)
        {
            if (Debug)
            {
                Console.WriteLine($"onCellClick --> {e} {e.Date}");
            }
            // Without a bound handler the click is dropped, and this void method returns without
            // waiting for the handler's task.
            if (OnCellClick.HasDelegate)
            {
                OnCellClick.InvokeAsync(e);
            }
        }
        [JSInvokable("onEventClick")]
        public void JSonEventClick(OnEventClickData e)
        {
            if (Debug)
            {
                Console.WriteLine($"onEventClick --> {e} {e.Date}");
            }
            if (OnEventClick.HasDelegate)
            {
                OnEventClick.InvokeAsync(e);
            }
        }
        /// <summary>
        /// The collection is serialized to JSON and handed to the script for CalendarId.
        /// </summary>
        public async Task SetSelectedEvents(IEnumerable<CalendarEvent> events)
        {
            await JS.InvokeVoidAsync("setSelectedEvent", CalendarId, events);
        }
        public async Task<IEnumerable<CalendarEvent>> GetSelectedEvents()
        {
            // The script's return value is deserialized from JSON into CalendarEvent objects.
            return await JS.InvokeAsync<IEnumerable<CalendarEvent>>("getSelectedEvent", CalendarId);
        }
        public async Task SetResourcesHeaderName(string Name)
        {
            // No CalendarId is sent, so the script receives only the new name.
            await JS.InvokeVoidAsync("changeResourceHeaderName", Name);
        }

        /// <summary>
        /// Reached only if the script was given the reference during first-render header wiring, so
        /// a handler bound after that first render never gets these clicks.
        /// </summary>
        [JSInvokable(identifier:"resourceHeaderOnClick")]
        public void ResourceHeaderOnClick()
        {
            if (OnResourceHeaderClick.HasDelegate)
            {
                // The value is always true and carries no other state.
                OnResourceHeaderClick.InvokeAsync(true);
            }
        }
        [JSInvokable(identifier:"toggleSelectDay")]
        public void JSonSelectDayClick(string date,bool isChecked)
        {
            if (Debug)
            {
                Console.WriteLine("selectDay --> "+date);
            }
            // Parsed with the current culture; a string DateTime.Parse cannot read throws
            // FormatException before any callback runs, even when no handler is bound.
            DateTime dateObj = DateTime.Parse(date);
            if (OnSelectDay.HasDelegate)
            {
                OnSelectDay.InvokeAsync((dateObj,isChecked));
            }
        }

        [JSInvokable("toggleSelectResource")]
        public void JSonSelectResourceClick(string resourceId, bool isChecked)
        {
            if (Debug)
            {
                Console.WriteLine("selectResource --> " + resourceId);
            }
            if (OnSelectResource.HasDelegate)
            {
                OnSelectResource.InvokeAsync((resourceId, isChecked));
            }
        }

        /// <summary>
        /// Collapse and expand share OnResourceToggle, which gets false here and true from the
        /// expand method.
        /// </summary>
        [JSInvokable("toggleCollapseResource")]
        public void JSonCollapseResourceClick(string resourceId)
        {
            if (Debug)
            {
                Console.WriteLine("selectResource --> " + resourceId);
            }
            if (OnResourceToggle.HasDelegate)
            {
                OnResourceToggle.InvokeAsync((resourceId, false));
            }
        }

        [JSInvokable("toggleExpandResource")]
        public void JSonExpandResourceClick(string resourceId)
        {
            if (Debug)
            {
                Console.WriteLine("selectResource --> " + resourceId);
            }
            if (OnResourceToggle.HasDelegate)
            {
                OnResourceToggle.InvokeAsync((resourceId, true));
            }
        }

        /// <summary>
        /// Only the script receives the options; the Settings parameter on this component keeps its
        /// old values.
        /// </summary>
        public async Task SetOptions(Settings options)
        {
            await JS.InvokeVoidAsync("setOptions", CalendarId, options);
        }
        public async Task SetEvents(IEnumerable<CalendarEvent> events)
        {
            await JS.InvokeVoidAsync("setEvents", CalendarId, events);
        }
        public async Task UpdateEvent(CalendarEvent ev)
        {
            await JS.InvokeVoidAsync("updateEvent", CalendarId, ev);
        }
        public async Task AddEvents(IEnumerable<CalendarEvent> events)
        {
            await JS.InvokeVoidAsync("addEvents", CalendarId, events);
        }
        /// <summary>
        /// Events are removed by id, so the strings must match the ids the script already holds.
        /// </summary>
        public async Task RemoveEvents(IEnumerable<string> eventIds)
        {
            await JS.InvokeVoidAsync("removeEvents", CalendarId, eventIds);
        }
        public async Task NavigateToDate(DateTime date)
        {
            // The DateTime goes through JSON serialization with its time part, unlike
            // DaySelectionHandle, which sends a date-only string.
            await JS.InvokeVoidAsync("navigateToDate", CalendarId, date);
        }
        public async Task NavigateToEvent(CalendarEvent ev)
        {
            await JS.InvokeVoidAsync("navigateToEvent", CalendarId, ev);
        }
        public async Task ResourceSelectionHandle(string resourceId, bool value)
        {
            // No CalendarId is passed, so the script gets only the resource id and the flag.
            await JS.InvokeVoidAsync("resourceSelectionHandle", resourceId, value);
        }
        public async Task DaySelectionHandle(DateTime date, bool value)
        {
            // The date is formatted as a four-digit year with two-digit month and day and no time
            // part.
            await JS.InvokeVoidAsync("daySelectionHandle", date.ToString("yyyy-MM-dd"), value);
        }
    }
}
