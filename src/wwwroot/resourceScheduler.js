// The library's own script: the functions ResourceScheduler (src/Components/ResourceScheduler.razor.cs)
// calls by name, driving the Mobiscroll Event Calendar, and the calls back into its [JSInvokable] methods.
(() => {
    // Each calendar's instance, .NET reference and settings, under the id of its host div.
    const calendars = {};
    // The resource header is one for the page: the calls that change it carry no calendar id.
    const header = { text: '', ref: null };
    // Checkbox states set since the first draw, by 'day:yyyy-MM-dd' or 'resource:id', kept over redraws.
    const checks = {};
    let debug = false;

    const ymd = date => new Date(date - date.getTimezoneOffset() * 60000).toISOString().slice(0, 10);
    const checkbox = (key, first) => `<input type="checkbox" data-check="${key}"${checks[key] ?? first ? ' checked' : ''}>`;

    function check(key, value) {
        checks[key] = value;
        document.querySelectorAll(`[data-check="${CSS.escape(key)}"]`).forEach(box => box.checked = value);
    }

    function showHeader() {
        document.querySelectorAll('.md-resource-header-template-title').forEach(title => title.textContent = header.text);
    }

    // The templates and handlers given to the calendar; they read the calendar's current settings.
    function hooks(calendarId) {
        const calendar = calendars[calendarId];
        const call = (method, ...args) => calendar.ref.invokeMethodAsync(method, ...args);
        const isSelected = event => (calendar.inst ? calendar.inst.getSelectedEvents() : calendar.settings.selectedEvents || [])
            .some(selected => selected.id === event.id);
        return {
            renderResourceHeader: () => `<div class="md-resource-header-template-title">${header.text}</div>`,
            renderResource: resource => '<div class="md-resource-header-template-cont">'
                + (calendar.settings.edit ? checkbox('resource:' + resource.id, resource.checked) : '')
                + `<div class="md-resource-header-template-name">${resource.name}</div>`
                + `<div class="md-resource-header-template-seats">${resource.total}</div></div>`,
            renderDay: args => `<div class="render-day${calendar.settings.edit ? ' edit' : ''}">`
                + (calendar.settings.edit ? checkbox('day:' + ymd(args.date)) : '')
                + `<div>${args.date.toLocaleDateString(undefined, { weekday: 'short' })}</div><div>${args.date.getDate()}</div></div>`,
            renderScheduleEvent: event => `<div class="md-timeline-template-event${isSelected(event) ? ' selected' : ''}">`
                + `<div class="md-timeline-template-event-cont">${event.title}</div></div>`,
            onCellClick: args => call('onCellClick', { date: ymd(args.date), resource: String(args.resource) }),
            onEventClick: args => call('onEventClick',
                { date: ymd(args.date), resource: String(args.resource), event: args.event, selected: isSelected(args.event) }),
            onResourceCollapse: args => call('toggleCollapseResource', String(args.resource)),
            onResourceExpand: args => call('toggleExpandResource', String(args.resource)),
        };
    }

    const api = {
        initMobiscrollTimeline(ref, calendarId, settings) {
            debug = settings.debug;
            const element = document.getElementById(calendarId);
            element.addEventListener('click', e => {
                if (header.ref && e.target.closest('.md-resource-header-template-title')) header.ref.invokeMethodAsync('resourceHeaderOnClick');
            });
            element.addEventListener('change', e => {
                const key = e.target.dataset.check;
                if (!key) return;
                checks[key] = e.target.checked;
                const kind = key.slice(0, key.indexOf(':'));
                ref.invokeMethodAsync(kind === 'day' ? 'toggleSelectDay' : 'toggleSelectResource', key.slice(kind.length + 1), e.target.checked);
            });
            calendars[calendarId] = { ref, settings };
            calendars[calendarId].inst = mobiscroll.eventcalendar(element, { ...settings, ...hooks(calendarId) });
        },
        // Null events keep what settings.data gave.
        setEvents(calendarId, events) {
            if (events) calendars[calendarId].inst.setEvents(events);
        },
        // Without a reference a click on the header calls nothing.
        initializeCalendarOnClickHeader(ref, headerText) {
            header.ref = ref;
            header.text = headerText ?? '';
            showHeader();
        },
        changeResourceHeaderName(name) {
            header.text = name;
            showHeader();
        },
        // The calendar merges the new settings, so the hooks stay.
        setOptions(calendarId, settings) {
            debug = settings.debug;
            calendars[calendarId].settings = settings;
            calendars[calendarId].inst.setOptions(settings);
        },
        addEvents: (calendarId, events) => calendars[calendarId].inst.addEvent(events),
        updateEvent: (calendarId, event) => calendars[calendarId].inst.updateEvent(event),
        removeEvents: (calendarId, ids) => calendars[calendarId].inst.removeEvent(ids),
        navigateToDate: (calendarId, date) => calendars[calendarId].inst.navigate(date),
        navigateToEvent: (calendarId, event) => calendars[calendarId].inst.navigateToEvent(event),
        setSelectedEvent: (calendarId, events) => calendars[calendarId].inst.setSelectedEvents(events),
        getSelectedEvent: calendarId => calendars[calendarId].inst.getSelectedEvents(),
        resourceSelectionHandle: (resourceId, value) => check('resource:' + resourceId, value),
        daySelectionHandle: (date, value) => check('day:' + date, value),
        destroyCalendar(calendarId) {
            calendars[calendarId].inst.destroy();
            delete calendars[calendarId];
        },
    };

    for (const [name, fn] of Object.entries(api)) {
        window[name] = (...args) => {
            const result = fn(...args);
            if (debug) console.log('resourceScheduler.' + name, ...args);
            return result;
        };
    }
})();
