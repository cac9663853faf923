// One end-to-end test per job of ../shared/JOBS.md: the example page in Chromium, through
// ResourceScheduler, the library's script and stubs/mobiscroll.js.
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const { spawn } = require('node:child_process');
const { chromium } = require('playwright-core');

const url = 'http://127.0.0.1:5077/';
let server, browser, serverOutput = '';

async function eventually(check) {
    for (let tries = 0; ; tries++) {
        try {
            return await check();
        } catch (error) {
            if (tries > 100) throw error;
            await new Promise(resolve => setTimeout(resolve, 100));
        }
    }
}

before(async () => {
    server = spawn('dotnet', ['run', '--no-build', '--project', 'example', '--urls', url], { detached: true });
    server.stdout.on('data', data => serverOutput += data);
    await eventually(() => assert.match(serverOutput, /Now listening/));
    browser = await chromium.launch({
        executablePath: '/usr/bin/chromium',
        args: ['--no-sandbox', '--disable-gpu', '--disable-background-networking', '--disable-component-update', '--disable-sync', '--no-first-run'],
    });
});

after(async () => {
    await browser?.close();
    process.kill(-server.pid);
});

async function open() {
    const page = await browser.newPage();
    page.consoleMessages = [];
    page.on('console', message => page.consoleMessages.push(message));
    await page.goto(url);
    await page.locator('.md-resource-header-template-title', { hasText: 'Resources' }).waitFor();
    return page;
}

const click = (page, button) => page.getByRole('button', { name: button, exact: true }).click();
const line = (page, text) => page.locator('#lines').getByText(text, { exact: true }).waitFor();
const checked = (page, key) => page.locator(`[data-check="${key}"]`).isChecked();

// What the timeline shows: header, day columns, resource rows, and each event as title|row|day.
const grid = page => page.evaluate(() => {
    const dayOf = cell => cell.closest('table').rows[0].cells[cell.cellIndex].querySelector('[data-check]').dataset.check.slice(4);
    const rowOf = cell => cell.closest('tr').querySelector('.md-resource-header-template-name').innerText;
    return {
        header: document.querySelector('.md-resource-header-template-title').innerText,
        days: [...document.querySelectorAll('.render-day [data-check]')].map(box => box.dataset.check.slice(4)),
        rows: [...document.querySelectorAll('.md-resource-header-template-cont')].map(row => row.innerText.replace(/\s+/g, ' ')),
        events: [...document.querySelectorAll('.md-timeline-template-event')].map(event =>
            [event.innerText, rowOf(event.closest('td')), dayOf(event.closest('td'))].join('|')),
        selected: [...document.querySelectorAll('.md-timeline-template-event.selected')].map(event => event.innerText),
    };
});

const march = (first, count) => Array.from({ length: count }, (_, i) => `2026-03-${String(first + i).padStart(2, '0')}`);

test('1 show the timeline', async () => {
    const page = await open();
    const shown = await grid(page);
    assert.equal(shown.header, 'Resources');
    assert.deepEqual(shown.days, march(8, 7));
    assert.deepEqual(shown.rows, ['Room 1 3', 'Floor 2 5', 'Room 2 2', 'Room 3 3']);
    assert.deepEqual(shown.events, ['Event 1|Room 1|2026-03-10', 'Event 2|Room 2|2026-03-11', 'Event 2|Room 2|2026-03-12', 'Event 3|Room 3|2026-03-13']);
    // The settings as the calendar gets them (logged in debug): the colored range's recurrence ends on its until date.
    const init = page.consoleMessages.find(message => message.text().startsWith('resourceScheduler.initMobiscrollTimeline'));
    const { recurring } = (await init.args()[3].jsonValue()).colors[0];
    assert.equal(recurring.until, '2026-03-31T00:00:00');
    await page.close();
});

test('2 change the events', async () => {
    const page = await open();
    const events = async expected => eventually(async () => assert.deepEqual((await grid(page)).events, expected));
    await click(page, 'AddEvents');
    await events(['Event 1|Room 1|2026-03-10', 'Event 4|Room 1|2026-03-12', 'Event 2|Room 2|2026-03-11', 'Event 2|Room 2|2026-03-12', 'Event 3|Room 3|2026-03-13']);
    await click(page, 'UpdateEvent');
    await click(page, 'RemoveEvents');
    await events(['Event 1 updated|Room 1|2026-03-10', 'Event 4|Room 1|2026-03-12', 'Event 3|Room 3|2026-03-13']);
    await click(page, 'SetEvents');
    await events(['Event 5|Room 3|2026-03-09']);
    await page.close();
});

test('3 click a cell', async () => {
    const page = await open();
    await page.locator('td[data-mbsc-row="2"][data-mbsc-day="1"]').click();
    await line(page, 'cell 2026-03-09 r2');
    await page.close();
});

test('4 click and select events', async () => {
    const page = await open();
    const event = page.locator('.md-timeline-template-event', { hasText: 'Event 1' });
    await event.click();
    await line(page, 'event e1 2026-03-10 r1 True');
    assert.deepEqual((await grid(page)).selected, ['Event 1']);
    await event.click();
    await line(page, 'event e1 2026-03-10 r1 False');
    await click(page, 'SetSelectedEvents');
    await eventually(async () => assert.deepEqual((await grid(page)).selected, ['Event 1', 'Event 3']));
    await click(page, 'GetSelectedEvents');
    await line(page, 'selected e1,e3');
    await page.close();
});

// Ticks and clears a box on the page, then has .NET tick and clear another of the same kind.
async function selectBothWays(page, kind, clicked, handled) {
    const box = page.locator(`[data-check="${kind}:${clicked}"]`);
    const first = await box.isChecked();
    for (const value of [!first, first]) {
        await box.click();
        await line(page, `${kind} ${clicked} ${value ? 'True' : 'False'}`);
    }
    for (const value of [true, false]) {
        await click(page, kind === 'day' ? 'DaySelectionHandle' : 'ResourceSelectionHandle');
        await eventually(async () => assert.equal(await checked(page, `${kind}:${handled}`), value));
    }
}

test('5 select days', async () => {
    const page = await open();
    await selectBothWays(page, 'day', '2026-03-09', '2026-03-11');
    await page.close();
});

test('6 select resources', async () => {
    const page = await open();
    assert.equal(await checked(page, 'resource:r1'), true);
    await selectBothWays(page, 'resource', 'r1', 'r2');
    await page.close();
});

test('7 collapse and expand resources', async () => {
    const page = await open();
    await page.locator('[data-mbsc-toggle]').click();
    await line(page, 'toggle p1 False');
    assert.deepEqual((await grid(page)).rows, ['Room 1 3', 'Floor 2 5']);
    await page.locator('[data-mbsc-toggle]').click();
    await line(page, 'toggle p1 True');
    assert.deepEqual((await grid(page)).rows, ['Room 1 3', 'Floor 2 5', 'Room 2 2', 'Room 3 3']);
    await page.close();
});

test('8 resource header', async () => {
    const page = await open();
    await page.locator('.md-resource-header-template-title').click();
    await line(page, 'header True');
    await click(page, 'SetResourcesHeaderName');
    await eventually(async () => assert.equal((await grid(page)).header, 'Rooms'));
    await page.close();
});

test('9 navigate', async () => {
    const page = await open();
    await click(page, 'NavigateToDate');
    await eventually(async () => assert.deepEqual((await grid(page)).days,
        ['2026-04-12', '2026-04-13', '2026-04-14', '2026-04-15', '2026-04-16', '2026-04-17', '2026-04-18']));
    await click(page, 'NavigateToEvent');
    await eventually(async () => assert.deepEqual((await grid(page)).days, march(8, 7)));
    await page.close();
});

test('10 change options', async () => {
    const page = await open();
    await click(page, 'SetOptions');
    await eventually(async () => assert.deepEqual((await grid(page)).days, march(1, 31)));
    await click(page, 'SetOptions');
    await eventually(async () => assert.deepEqual((await grid(page)).days, march(8, 7)));
    await page.close();
});

test('11 remove the scheduler', async () => {
    const page = await open();
    const calendar = await page.$('[id^="calendar-timeline-"]');
    await click(page, 'Remove');
    await eventually(async () => assert.deepEqual(await calendar.evaluate(div => [div.isConnected, div.innerHTML]), [false, '']));
    await page.close();
});

test('12 debug output', async () => {
    const page = await open();
    const before = serverOutput.length;
    await page.locator('td[data-mbsc-row="0"][data-mbsc-day="6"]').click();
    await line(page, 'cell 2026-03-14 r1');
    await eventually(() => assert.match(serverOutput.slice(before), /onCellClick --> /));
    assert.ok(page.consoleMessages.some(message => message.text().startsWith('resourceScheduler.initMobiscrollTimeline')));
    await page.close();
});
