using System.Collections.Generic;
/// <summary>
/// Plain mutable holder with public fields; every list starts empty rather than null, so callers
/// can add to or enumerate any list without a null check.
/// </summary>
internal class ObjectQueryOptions
{
	public int Depth;

	public List<QueryEntry> Entries = [];

	public bool SourceOption1;

	public bool SourceOption2;

	public bool SourceOption3;

	public bool SourceOption4;

	public bool SourceOption5;

	public bool SourceOption6;

	public bool SourceOption7;

	public bool SourceOption8;

	public bool SourceOption9;

	public bool SourceOption10;

	public List<string> SourceNames = [];

	public List<string> SourceKeys = [];

	public List<QueryItem> SourceItems = [];

	/// <summary>
	/// The target fields mirror the source fields one for one.
	/// </summary>
	public bool TargetOption1;

	public bool TargetOption2;

	public bool TargetOption3;

	public bool TargetOption4;

	public bool TargetOption5;

	public bool TargetOption6;

	public bool TargetOption7;

	public bool TargetOption8;

	public bool TargetOption9;

	public bool TargetOption10;

	public List<string> TargetNames = [];

	public List<string> TargetKeys = [];

	public List<QueryItem> TargetItems = [];
}
