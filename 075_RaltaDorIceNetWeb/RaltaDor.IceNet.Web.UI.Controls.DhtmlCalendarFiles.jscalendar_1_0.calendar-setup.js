// Calendar.setup for the date picker of calendar.js: params.button (id of the element that opens the picker),
// params.inputField (id of the text box that receives the date), params.ifFormat and params.showsTime.
Calendar.setup = function (params) {
    var button = document.getElementById(params.button || params.inputField);
    var input = document.getElementById(params.inputField);
    if (!button || !input) return;
    var format = params.ifFormat || "%Y-%m-%d";
    button.style.cursor = "pointer";
    button.onclick = function (e) {
        var date = input.value ? Calendar.parseDate(input.value, format) : new Date();
        Calendar.show(button, date, !!params.showsTime, function (chosen) {
            input.value = Calendar.printDate(chosen, format);
            if (input.onchange) input.onchange();
        });
        if (e) e.stopPropagation();
        return false;
    };
};
