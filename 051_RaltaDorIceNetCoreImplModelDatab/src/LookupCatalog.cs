/*
 * Holds eleven string-keyed dictionaries of entry objects as public fields, each created empty
 * when a catalog is constructed; with no methods, callers fill and read them directly.
 */
using System.Collections.Generic;

public class LookupCatalog {
    /// <summary>
    /// Four entry kinds get a separate First and Second dictionary; keys compare case-sensitively
    /// by default, and adding a null key throws.
    /// </summary>
    public Dictionary<string, ResultEntry> ResultsFirst = new Dictionary<string, ResultEntry>();
    public Dictionary<string, ResultEntry> ResultsSecond = new Dictionary<string, ResultEntry>();
    public Dictionary<string, RecordEntry> RecordsFirst = new Dictionary<string, RecordEntry>();
    public Dictionary<string, RecordEntry> RecordsSecond = new Dictionary<string, RecordEntry>();
    public Dictionary<string, ItemEntry> ItemsFirst = new Dictionary<string, ItemEntry>();
    public Dictionary<string, ItemEntry> ItemsSecond = new Dictionary<string, ItemEntry>();
    public Dictionary<string, NodeEntry> NodesFirst = new Dictionary<string, NodeEntry>();
    public Dictionary<string, NodeEntry> NodesSecond = new Dictionary<string, NodeEntry>();
    /// <summary>
    /// These three entry kinds have a single dictionary each.
    /// </summary>
    public Dictionary<string, TokenEntry> TokensByKey = new Dictionary<string, TokenEntry>();
    public Dictionary<string, ValueEntry> ValuesByKey = new Dictionary<string, ValueEntry>();
    public Dictionary<string, SlotEntry> SlotsByKey = new Dictionary<string, SlotEntry>();
}
