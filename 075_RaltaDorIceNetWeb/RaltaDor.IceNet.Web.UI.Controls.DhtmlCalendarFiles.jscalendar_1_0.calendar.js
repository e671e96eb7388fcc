// Date picker of DhtmlCalendar, written for this product in place of the "jscalendar 1.0" files the control names
// (that library is not served by any registry reached here). It keeps the names the control uses: the Calendar
// object with its month and day names (lang/calendar-xx.js), printDate/parseDate for the %-formats that
// DhtmlCalendar.GetTimeFormat produces (%d %e %m %b %B %a %A %y %Y %H %k %I %l %M %S %p), and Calendar.setup
// (calendar-setup.js).
var Calendar = {
    _MN: ["January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December"],
    _SMN: ["Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"],
    _DN: ["Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday"],
    _SDN: ["Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat"],
    _FD: 1,

    pad: function (n) { return (n < 10 ? "0" : "") + n; },

    printDate: function (date, format) {
        var c = Calendar, h = date.getHours(), h12 = h % 12 === 0 ? 12 : h % 12;
        var map = {
            "%d": c.pad(date.getDate()), "%e": String(date.getDate()), "%m": c.pad(date.getMonth() + 1),
            "%b": c._SMN[date.getMonth()], "%B": c._MN[date.getMonth()], "%a": c._SDN[date.getDay()], "%A": c._DN[date.getDay()],
            "%y": c.pad(date.getFullYear() % 100), "%Y": String(date.getFullYear()),
            "%H": c.pad(h), "%k": String(h), "%I": c.pad(h12), "%l": String(h12),
            "%M": c.pad(date.getMinutes()), "%S": c.pad(date.getSeconds()), "%p": h < 12 ? "AM" : "PM", "%%": "%"
        };
        return format.replace(/%[a-zA-Z%]/g, function (t) { return map.hasOwnProperty(t) ? map[t] : t; });
    },

    // Reads the numbers of a formatted date in the order of the format's tokens; month names are matched too.
    parseDate: function (text, format) {
        var tokens = format.match(/%[a-zA-Z]/g) || [];
        var parts = String(text).match(/[0-9]+|[a-zA-Z]+/g) || [];
        var now = new Date(), y = now.getFullYear(), m = now.getMonth(), d = now.getDate(), hh = 0, mm = 0, ss = 0, pm = false;
        for (var i = 0; i < tokens.length && i < parts.length; i++) {
            var p = parts[i], n = parseInt(p, 10);
            switch (tokens[i]) {
                case "%d": case "%e": d = n; break;
                case "%m": m = n - 1; break;
                case "%b": case "%B":
                    for (var k = 0; k < 12; k++) if (Calendar._MN[k].toLowerCase().indexOf(p.toLowerCase()) === 0) m = k;
                    break;
                case "%y": y = n < 100 ? 2000 + n : n; break;
                case "%Y": y = n; break;
                case "%H": case "%k": case "%I": case "%l": hh = n; break;
                case "%M": mm = n; break;
                case "%S": ss = n; break;
                case "%p": pm = /pm/i.test(p); break;
            }
        }
        if (pm && hh < 12) hh += 12;
        var result = new Date(y, m, d, hh, mm, ss);
        return isNaN(result.getTime()) ? new Date() : result;
    },

    _popup: null,

    // Shows the month of date under the element anchor; onSelect receives the chosen date.
    show: function (anchor, date, showsTime, onSelect) {
        Calendar.hide();
        var div = document.createElement("div");
        div.className = "calendar";
        var rect = anchor.getBoundingClientRect();
        div.style.position = "absolute";
        div.style.left = (rect.left + window.pageXOffset) + "px";
        div.style.top = (rect.bottom + window.pageYOffset) + "px";
        document.body.appendChild(div);
        Calendar._popup = div;

        var render = function (current) {
            var html = "<table><thead><tr><td class='button' data-nav='-1'>&lsaquo;</td><td class='title' colspan='5'>" +
                Calendar._MN[current.getMonth()] + " " + current.getFullYear() + "</td><td class='button' data-nav='1'>&rsaquo;</td></tr><tr class='daynames'>";
            for (var i = 0; i < 7; i++) html += "<td>" + Calendar._SDN[(i + Calendar._FD) % 7] + "</td>";
            html += "</tr></thead><tbody>";
            var first = new Date(current.getFullYear(), current.getMonth(), 1);
            var offset = (first.getDay() - Calendar._FD + 7) % 7;
            var day = new Date(first.getFullYear(), first.getMonth(), 1 - offset);
            for (var w = 0; w < 6; w++) {
                html += "<tr>";
                for (var j = 0; j < 7; j++) {
                    var other = day.getMonth() !== current.getMonth();
                    var selected = day.toDateString() === current.toDateString();
                    html += "<td class='day" + (other ? " othermonth" : "") + (selected ? " selected" : "") + "' data-date='" +
                        day.getFullYear() + "-" + day.getMonth() + "-" + day.getDate() + "'>" + day.getDate() + "</td>";
                    day.setDate(day.getDate() + 1);
                }
                html += "</tr>";
            }
            if (showsTime) {
                html += "<tr><td colspan='7' class='time'><input type='text' size='5' value='" + Calendar.pad(current.getHours()) + ":" + Calendar.pad(current.getMinutes()) + "'/></td></tr>";
            }
            html += "</tbody></table>";
            div.innerHTML = html;
            div.onclick = function (e) {
                var cell = e.target;
                if (cell.getAttribute("data-nav")) {
                    current.setMonth(current.getMonth() + parseInt(cell.getAttribute("data-nav"), 10));
                    render(current);
                } else if (cell.getAttribute("data-date")) {
                    var p = cell.getAttribute("data-date").split("-");
                    var chosen = new Date(parseInt(p[0], 10), parseInt(p[1], 10), parseInt(p[2], 10));
                    var time = div.querySelector(".time input");
                    if (time) {
                        var t = time.value.split(":");
                        chosen.setHours(parseInt(t[0], 10) || 0, parseInt(t[1], 10) || 0);
                    }
                    onSelect(chosen);
                    Calendar.hide();
                }
                e.stopPropagation();
            };
        };
        render(new Date(date.getTime()));
        setTimeout(function () { document.addEventListener("click", Calendar.hide); }, 0);
    },

    hide: function () {
        if (Calendar._popup) {
            Calendar._popup.parentNode.removeChild(Calendar._popup);
            Calendar._popup = null;
        }
        document.removeEventListener("click", Calendar.hide);
    }
};
