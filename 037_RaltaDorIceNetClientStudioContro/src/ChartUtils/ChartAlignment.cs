/*
 * Bit flags for chart alignment; each member is a distinct power of two, so members combine with
 * bitwise OR, e.g. Left | Top is 2 + 16 = 18.
 */
#region Usings

using System;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    [Flags]
    public enum ChartAlignment
    {
        Origin = 1,
        Left = 2,
        CenterX = 4,
        Right = 8,
        Top = 16,
        CenterY = 32,
        Bottom = 64
    }
}
