// Stand-in for the commercial Mobiscroll Event Calendar script, which no registry reachable here
// serves. It holds only what src/wwwroot/resourceScheduler.js calls and draws a plain timeline grid:
// a header row of days, a row per resource, each event in its resource's row on its days. Themes,
// colors, height, min and max are taken and left alone.
window.mobiscroll = {
    eventcalendar(element, options) {
        const day = value => {
            const date = new Date(value);
            date.setHours(0, 0, 0, 0);
            return date;
        };
        let events = options.data || [];
        let selected = options.selectedEvents || [];
        let current = day(options.selectedDate || Date.now());
        let shown = { days: [], rows: [] };

        // A week from the view's start day, else the month of the current date.
        function days() {
            const timeline = options.view?.timeline || {};
            const week = timeline.type === 'week';
            const year = current.getFullYear(), month = current.getMonth();
            const first = week ? current.getDate() - (current.getDay() - (timeline.startDay || 0) + 7) % 7 : 1;
            const count = week ? 7 : new Date(year, month + 1, 0).getDate();
            return Array.from({ length: count }, (_, i) => new Date(year, month, first + i));
        }

        const rows = resources => (resources || []).flatMap(resource =>
            [resource, ...(resource.children && !resource.collapsed ? rows(resource.children) : [])]);

        function draw() {
            shown = { days: days(), rows: rows(options.resources) };
            const cells = (resource, row) => shown.days.map((date, column) => `<td data-mbsc-row="${row}" data-mbsc-day="${column}">`
                + events.map((event, i) => event.resource === resource.id && day(event.start) <= date && date <= day(event.end || event.start)
                    ? `<div data-mbsc-event="${i}">${options.renderScheduleEvent(event)}</div>` : '').join('') + '</td>').join('');
            element.innerHTML = `<table><tr><th>${options.renderResourceHeader()}</th>`
                + shown.days.map(date => `<th>${options.renderDay({ date })}</th>`).join('') + '</tr>'
                + shown.rows.map((resource, row) => '<tr><td>'
                    + (resource.children ? `<span data-mbsc-toggle="${row}">${resource.collapsed ? '+' : '-'}</span>` : '')
                    + options.renderResource(resource) + '</td>' + cells(resource, row) + '</tr>').join('')
                + '</table>';
        }

        element.onclick = domEvent => {
            const toggle = domEvent.target.closest('[data-mbsc-toggle]');
            const cell = domEvent.target.closest('[data-mbsc-day]');
            if (toggle) {
                const resource = shown.rows[toggle.dataset.mbscToggle];
                resource.collapsed = !resource.collapsed;
                draw();
                (resource.collapsed ? options.onResourceCollapse : options.onResourceExpand)({ resource: resource.id });
            } else if (cell) {
                const date = shown.days[cell.dataset.mbscDay], resource = shown.rows[cell.dataset.mbscRow].id;
                const item = domEvent.target.closest('[data-mbsc-event]');
                if (!item) return options.onCellClick({ date, resource, domEvent }, inst);
                const event = events[item.dataset.mbscEvent];
                const wasSelected = selected.some(other => other.id === event.id);
                selected = wasSelected ? selected.filter(other => other.id !== event.id)
                    : options.selectMultipleEvents ? [...selected, event] : [event];
                draw();
                options.onEventClick({ event, date, resource, domEvent }, inst);
            }
        };

        const inst = {
            setEvents(list) {
                events = list;
                draw();
            },
            addEvent(list) {
                events = events.concat(list);
                draw();
            },
            updateEvent(event) {
                events = events.map(other => other.id === event.id ? event : other);
                draw();
            },
            removeEvent(ids) {
                events = events.filter(event => !ids.includes(event.id));
                draw();
            },
            navigate(date) {
                current = day(date);
                draw();
            },
            navigateToEvent: event => inst.navigate(event.start),
            // Merges the changes into the options, as a later call to eventcalendar would take them.
            setOptions(changes) {
                options = { ...options, ...changes };
                if (changes.data) events = changes.data;
                if (changes.selectedEvents) selected = changes.selectedEvents;
                if (changes.selectedDate) current = day(changes.selectedDate);
                draw();
            },
            setSelectedEvents(list) {
                selected = list;
                draw();
            },
            getSelectedEvents: () => selected,
            destroy() {
                element.onclick = null;
                element.innerHTML = '';
            },
        };
        draw();
        return inst;
    },
};
