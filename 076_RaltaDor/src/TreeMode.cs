/// <summary>
/// Class represents modes of javascript tree items.
/// </summary>
enum TreeMode {

    /// <summary>
    /// Values run from 0 to 2 with no flags, so casts from other integers produce undefined modes.
    /// </summary>
    Mode0 = 0,

    Mode1 = 1,

    Mode2 = 2
}
