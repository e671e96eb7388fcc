// German names of the date picker (calendar.js).
Calendar._MN = ["Januar", "Februar", "M\u00e4rz", "April", "Mai", "Juni", "Juli", "August", "September", "Oktober", "November", "Dezember"];
Calendar._SMN = ["Jan", "Feb", "M\u00e4r", "Apr", "Mai", "Jun", "Jul", "Aug", "Sep", "Okt", "Nov", "Dez"];
Calendar._DN = ["Sonntag", "Montag", "Dienstag", "Mittwoch", "Donnerstag", "Freitag", "Samstag"];
Calendar._SDN = ["So", "Mo", "Di", "Mi", "Do", "Fr", "Sa"];
Calendar._FD = 1;
