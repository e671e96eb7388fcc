// MainForm.cs is written with implicit usings; these are the ones it needs.
global using System;
global using System.Collections.Generic;
global using System.Drawing;
global using System.IO;
global using System.Linq;
global using System.Windows.Forms;
