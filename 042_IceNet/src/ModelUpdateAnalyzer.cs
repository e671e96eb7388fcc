/*
 * Compares an incoming data model, given as XML root elements holding Package elements, with the
 * repository's current model and gives each (package, name) RelType, ObjType and AttrType an
 * action (Add, Update, Delete, Rename on the new key, Renamed on the old key) plus a flag saying
 * whether that action is permitted. Analyze must run first, and its steps depend on their order.
 * Packages fill packageElements and the dependency closure. RelTypes, ObjTypes and AttrTypes are
 * then each collected, checked for renames and deletions and classified, with later deletion
 * checks reading the analyses built before them. Optionally, attributes dropped from an ObjType
 * are paired with new same-named attributes on a related super- or subtype as moves. Reported
 * problems either throw at once or, with ContinueOnError, are collected in ErrorMessages and clear
 * IsValid; the query methods afterwards only read the stored dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Utils;

public class ModelUpdateAnalyzer {
	/// <summary>
	/// When false, ReportError throws the supplied exception at the first reported problem; when
	/// true the problem is only recorded and the analysis goes on with the entry flagged as not
	/// allowed.
	/// </summary>
	private bool continueOnError;
	/// <summary>
	/// Starts true and is only ever set to false, by ReportError or by the cyclic-package branch of
	/// AnalyzePackages.
	/// </summary>
	private bool isValid = true;
	/// <summary>
	/// These flags are read during Analyze (AnalyzePackages, AnalyzeRenames,
	/// AnalyzeMovedAttributes), so they must be set before Analyze is called to have any effect.
	/// </summary>
	private bool detectMovedAttributes, detectRenames, sortPackages;

	private IRepository repository;

	/// <summary>
	/// Receives the message of every ReportError call in order; errors raised directly through
	/// ExceptionHelper.ThrowXmlError1400 are thrown without being added here.
	/// </summary>
	private ICollection<string> errorMessages = new List<string>();

	/// <summary>
	/// Keyed by the Name attribute of each incoming package; both inner dictionaries are used as
	/// sets, with every value null.
	/// </summary>
	internal IDictionary<string, PackageDependencies> packageDependencies = new Dictionary<string, PackageDependencies>();

	/// <summary>
	/// Incoming package elements in document order, or in dependency order once sorted;
	/// CollectMainTypes walks this list, so only types in these packages are analysed.
	/// </summary>
	private List<XmlElement> packageElements = new List<XmlElement>();
	/// <summary>
	/// These three maps are keyed by (package name, type name). Entries for incoming types hold
	/// their XML element, while entries added for types known only to the repository (Delete and
	/// Renamed) have a null Element.
	/// </summary>
	private IDictionary<UsefulPair<string, string>, MainTypeAnalysis> objTypeAnalyses = new Dictionary<UsefulPair<string, string>, MainTypeAnalysis>();
	private IDictionary<UsefulPair<string, string>, MainTypeAnalysis> relTypeAnalyses = new Dictionary<UsefulPair<string, string>, MainTypeAnalysis>();
	private IDictionary<UsefulPair<string, string>, MainTypeAnalysis> attrTypeAnalyses = new Dictionary<UsefulPair<string, string>, MainTypeAnalysis>();
	/// <summary>
	/// Keyed by (source ObjType name, attribute name) with no package part; for a renamed ObjType
	/// the name is the new incoming one.
	/// </summary>
	private IDictionary<UsefulPair<string, string>, AttributeMove> attributeMovesBySource = new Dictionary<UsefulPair<string, string>, AttributeMove>();
	/// <summary>
	/// Keyed by (target ObjType name, attribute name) and filled at the end of
	/// AnalyzeMovedAttributes from the source map, leaving out every target that more than one
	/// source moves into.
	/// </summary>
	private IDictionary<UsefulPair<string, string>, AttributeMove> attributeMovesByTarget = new Dictionary<UsefulPair<string, string>, AttributeMove>();

	public bool ContinueOnError {
		set => continueOnError = value;
		get => continueOnError;
	}

	public bool IsValid {
		get => isValid;
	}

	public ICollection<string> ErrorMessages {
		get => errorMessages;
	}

	public bool DetectMovedAttributes {
		set => detectMovedAttributes = value;
		get => detectMovedAttributes;
	}

	public bool DetectRenames { 
		set => detectRenames = value; 
		get => detectRenames; 
	}

	public bool SortPackages {
		set => sortPackages = value; 
		get => sortPackages;
	}

	/// <summary>
	/// Exposes the live list, in sorted order when SortPackages was set and the package structure
	/// is acyclic.
	/// </summary>
	public ICollection<XmlElement> PackageElements {
		get {
			return packageElements;
		}
	}

	public ModelUpdateAnalyzer(IRepository pRepository) {
		repository = pRepository;
	}

	/// <summary>
	/// The order is required: ObjType deletion reads RelType elements, AttrType deletion reads
	/// ObjType and RelType analyses, and move detection reads all three maps, including AttrType
	/// renames.
	/// </summary>
	public void Analyze(ICollection<XmlElement> cnModelRootElements) {
		AnalyzePackages(cnModelRootElements);
		AnalyzeRelTypes(cnModelRootElements);
		AnalyzeObjTypes(cnModelRootElements);
		AnalyzeAttrTypes(cnModelRootElements);
		AnalyzeMovedAttributes();
	}

	/// <summary>
	/// Returns a struct copy of the stored action and flag. After a completed Analyze every stored
	/// entry has an action other than None, so None with Allowed false means the pair was never
	/// analysed or the item type is not one of the three handled.
	/// </summary>
	public ModelUpdateAnalysisResult GetAnalysisResult(ModelItemType modelItemType, string packageName, string mainTypeName) {
		ModelUpdateAnalysisResult result;
		MainTypeAnalysis analysis;
		var pair = new UsefulPair<string, string>(packageName, mainTypeName);
		if (modelItemType == ModelItemType.AttrType) {
			if (attrTypeAnalyses.TryGetValue(pair, out analysis)) {
				result.UpdateAction = analysis.Action;
				result.ActionAllowed = analysis.Allowed;
			} else {
				result.UpdateAction = ModelUpdateAnalysisAction.None;
				result.ActionAllowed = false;
			}
		} else if (modelItemType == ModelItemType.ObjType) {
			if (objTypeAnalyses.TryGetValue(pair, out analysis)) {
				result.UpdateAction = analysis.Action;
				result.ActionAllowed = analysis.Allowed;
			} else {
				result.UpdateAction = ModelUpdateAnalysisAction.None;
				result.ActionAllowed = false;
			}
		} else if (modelItemType == ModelItemType.RelType) {
			if (relTypeAnalyses.TryGetValue(pair, out analysis)) {
				result.UpdateAction = analysis.Action;
				result.ActionAllowed = analysis.Allowed;
			} else {
				result.UpdateAction = ModelUpdateAnalysisAction.None;
				result.ActionAllowed = false;
			}
		} else {
			result.UpdateAction = ModelUpdateAnalysisAction.None;
			result.ActionAllowed = false;
		}
		return result;
	}

	/// <summary>
	/// Given the old repository key of an allowed Renamed entry, returns the new incoming key taken
	/// from RenamedTo, for example (P1, "P1.Speed") giving (P2, "P2.Speed"); for any other entry it
	/// returns null.
	/// </summary>
	public MainTypeAnalysisKey GetRenameTarget(ModelItemType modelItemType, string packageName, string mainTypeName) {
		ModelUpdateAnalysisResult result = GetAnalysisResult(modelItemType, packageName, mainTypeName);
		if (result.UpdateAction == ModelUpdateAnalysisAction.Renamed && result.ActionAllowed) {
			var pair = new UsefulPair<string, string>(packageName, mainTypeName);
			MainTypeAnalysisKey mainTypeAnalysisKey = new MainTypeAnalysisKey();
			if (modelItemType == ModelItemType.AttrType) {
				mainTypeAnalysisKey.packageName = attrTypeAnalyses[pair].RenamedTo.First;
				mainTypeAnalysisKey.mainTypeName = attrTypeAnalyses[pair].RenamedTo.Second;
			} else if (modelItemType == ModelItemType.ObjType) {
				mainTypeAnalysisKey.packageName = objTypeAnalyses[pair].RenamedTo.First;
				mainTypeAnalysisKey.mainTypeName = objTypeAnalyses[pair].RenamedTo.Second;
			} else if (modelItemType == ModelItemType.RelType) {
				mainTypeAnalysisKey.packageName = relTypeAnalyses[pair].RenamedTo.First;
				mainTypeAnalysisKey.mainTypeName = relTypeAnalyses[pair].RenamedTo.Second;
			} else {
				mainTypeAnalysisKey = null;
			}
			return mainTypeAnalysisKey;
		}
		return null;
	}

	/// <summary>
	/// Inverse of GetRenameTarget: the key must be the new incoming key of an allowed Rename entry,
	/// and the result is the old repository key held in RenamedFrom.
	/// </summary>
	public MainTypeAnalysisKey GetRenameSource(ModelItemType modelItemType, string packageName, string mainTypeName) {
		ModelUpdateAnalysisResult result = GetAnalysisResult(modelItemType, packageName, mainTypeName);
		if (result.UpdateAction == ModelUpdateAnalysisAction.Rename && result.ActionAllowed) {
			var pair = new UsefulPair<string, string>(packageName, mainTypeName);
			MainTypeAnalysisKey mainTypeAnalysisKey = new MainTypeAnalysisKey();
			if (modelItemType == ModelItemType.AttrType) {
				mainTypeAnalysisKey.packageName = attrTypeAnalyses[pair].RenamedFrom.First;
				mainTypeAnalysisKey.mainTypeName = attrTypeAnalyses[pair].RenamedFrom.Second;
			} else if (modelItemType == ModelItemType.ObjType) {
				mainTypeAnalysisKey.packageName = objTypeAnalyses[pair].RenamedFrom.First;
				mainTypeAnalysisKey.mainTypeName = objTypeAnalyses[pair].RenamedFrom.Second;
			} else if (modelItemType == ModelItemType.RelType) {
				mainTypeAnalysisKey.packageName = relTypeAnalyses[pair].RenamedFrom.First;
				mainTypeAnalysisKey.mainTypeName = relTypeAnalyses[pair].RenamedFrom.Second;
			} else {
				mainTypeAnalysisKey = null;
			}
			return mainTypeAnalysisKey;
		}
		return null;
	}

	/// <summary>
	/// Move keys carry no package, so lookups pass the ObjType name as it appears in the incoming
	/// model and the attribute definition name.
	/// </summary>
	public bool IsAttributeMovedFrom(string objTypeName, string attrDefName) {
		if (attributeMovesBySource.ContainsKey(new UsefulPair<string, string>(objTypeName, attrDefName))) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the key of the ObjType the attribute moved into, or null when no unambiguous move
	/// from this source was recorded.
	/// </summary>
	public MainTypeAnalysisKey GetAttributeMoveTarget(string objTypeName, string attrDefName) {
		if (IsAttributeMovedFrom(objTypeName, attrDefName)) {
			return attributeMovesBySource[new UsefulPair<string, string>(objTypeName, attrDefName)].Target;
		}
		return null;
	}

	/// <summary>
	/// Indexed by the target side: returns the incoming Attribute element inside the target ObjType
	/// that received the moved attribute.
	/// </summary>
	public XmlElement GetMovedAttributeElement(string objTypeName, string attrDefName) {
		if (IsAttributeMovedTo(objTypeName, attrDefName)) {
			return attributeMovesByTarget[new UsefulPair<string, string>(objTypeName, attrDefName)].Element;
		}
		return null;
	}

	public bool IsAttributeMovedTo(string objTypeName, string attrDefName) {
		if (attributeMovesByTarget.ContainsKey(new UsefulPair<string, string>(objTypeName, attrDefName))) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the key of the ObjType the attribute left, looked up through the target-side map, or
	/// null when no move into this target was recorded.
	/// </summary>
	public MainTypeAnalysisKey GetAttributeMoveSource(string objTypeTargetName, string attrDefName) {
		if (IsAttributeMovedTo(objTypeTargetName, attrDefName)) {
			return attributeMovesByTarget[new UsefulPair<string, string>(objTypeTargetName, attrDefName)].Source;
		}
		return null;
	}

	/// <summary>
	/// The key must belong to an allowed Renamed entry, because the result of GetRenameTarget is
	/// dereferenced directly before the new element is looked up.
	/// </summary>
	public XmlElement GetRenameTargetElement(ModelItemType modelItemType, string packageName, string mainTypeName) {
		MainTypeAnalysisKey mainTypeAnalysisKey = GetRenameTarget(modelItemType, packageName, mainTypeName);
		return GetMainTypeElement(modelItemType, mainTypeAnalysisKey.packageName, mainTypeAnalysisKey.mainTypeName);
	}

	/// <summary>
	/// Builds a fresh list of keys that also covers entries added for repository-only types, such
	/// as Delete and Renamed, not just the incoming types.
	/// </summary>
	public ICollection<MainTypeAnalysisKey> GetMainTypeKeys(ModelItemType modelItemType) {
		ICollection<MainTypeAnalysisKey> collection = new List<MainTypeAnalysisKey>();
		ICollection<UsefulPair<string, string>> keys;
		if (modelItemType == ModelItemType.AttrType) {
			keys = attrTypeAnalyses.Keys;
		} else if (modelItemType == ModelItemType.ObjType) {
			keys = objTypeAnalyses.Keys;
		} else if (modelItemType == ModelItemType.RelType) {
			keys = relTypeAnalyses.Keys;
		} else {
			keys = new List<UsefulPair<string, string>>();
		}
		foreach (UsefulPair<string, string> key in keys) {
			MainTypeAnalysisKey mainTypeAnalysisKey = new MainTypeAnalysisKey();
			mainTypeAnalysisKey.packageName = key.First;
			mainTypeAnalysisKey.mainTypeName = key.Second;
			collection.Add(mainTypeAnalysisKey);
		}
		return collection;
	}

	/// <summary>
	/// Returns null for unknown keys and also for Delete and Renamed entries, since those carry no
	/// incoming element.
	/// </summary>
	public XmlElement GetMainTypeElement(ModelItemType modelItemType, string packageName, string mainTypeName) {
		XmlElement xmlElement = null;
		var pair = new UsefulPair<string, string>(packageName, mainTypeName);
		if (modelItemType == ModelItemType.AttrType && attrTypeAnalyses.ContainsKey(pair)) {
			xmlElement = attrTypeAnalyses[pair].Element;
		} else if (modelItemType == ModelItemType.ObjType && objTypeAnalyses.ContainsKey(pair)) {
			xmlElement = objTypeAnalyses[pair].Element;
		} else if (modelItemType == ModelItemType.RelType && relTypeAnalyses.ContainsKey(pair)) {
			xmlElement = relTypeAnalyses[pair].Element;
		}
		return xmlElement;
	}

	/// <summary>
	/// First pass of Analyze. It records each named package and its direct PackageRef dependencies,
	/// computes the transitive closure for every package, and then either sorts the packages or
	/// reports a cycle.
	/// </summary>
	private void AnalyzePackages(ICollection<XmlElement> rootElements) {
		foreach (XmlElement rootElement in rootElements) {
			foreach (XmlElement packageElement in rootElement.SelectNodes("Package")) {
				// Package elements without a Name attribute are skipped entirely, so their types
				// are never analysed.
				if (packageElement.HasAttribute("Name")) {
					PackageDependencies dependencies = default(PackageDependencies);
					dependencies.DirectDependencies = new Dictionary<string, object>();
					dependencies.AllDependencies = new Dictionary<string, object>();
					foreach (XmlElement dependencyElement in packageElement.SelectNodes("Dependencies/Dependency")) {
						// The dictionary serves as a set, so a package that lists the same
						// PackageRef twice makes Dictionary.Add throw.
						dependencies.DirectDependencies.Add(dependencyElement.GetAttribute("PackageRef"), null);
					}
					string packageName = packageElement.GetAttribute("Name");
					if (packageDependencies.ContainsKey(packageName)) {
						// A repeated package name throws here whatever ContinueOnError says, and
						// the message is not added to ErrorMessages.
						ExceptionHelper.ThrowXmlError1400(null, "Duplicate package definition [" + packageName + "]");
					} else {
						packageDependencies[packageName] = dependencies;
						packageElements.Add(packageElement);
					}
				}
			}
		}
		// Each package starts the walk with itself as both owner and current package, so
		// AllDependencies ends up holding every package reachable from it.
		foreach (string key in packageDependencies.Keys) {
			CollectTransitiveDependencies(key, key);
		}
		if (IsPackageStructureAcyclic()) {
			if (sortPackages) {
				// Sorting happens only for an acyclic structure; GetPackageDependencies supplies
				// each package's direct dependencies among the incoming elements.
				packageElements = EnumerableExtensions.SortByDependencies<XmlElement>(packageElements, GetPackageDependencies, null).ToList();
			}
			return;
		}
		// With a cycle the packages keep document order, and with ContinueOnError the later
		// analysis steps still run on that order.
		isValid = false;
		string text = "Package dependency structure of incoming data model is cyclic.";
		ReportError(text, ExceptionHelper.CreateXmlError1400(null, text));
	}

	/// <summary>
	/// Depth-first walk that adds every package reachable from dependencyName to the closure of
	/// packageName. A dependency that names no incoming package is recorded but not expanded,
	/// because the first check returns early.
	/// </summary>
	private void CollectTransitiveDependencies(string packageName, string dependencyName) {
		if (!packageDependencies.ContainsKey(dependencyName)) {
			return;
		}
		using (IEnumerator<string> enumerator = packageDependencies[dependencyName].DirectDependencies.Keys.GetEnumerator()) {
			while (enumerator.MoveNext()) {
				string current = enumerator.Current;
				// The visited check stops the recursion on cycles. For example, with A→B, B→C and
				// C→A, A's closure grows to {B, C, A} and the walk ends when A is reached again.
				if (!packageDependencies[packageName].AllDependencies.ContainsKey(current)) {
					// Writing through the struct copy returned by the indexer still updates the
					// stored closure, because AllDependencies refers to the same dictionary
					// object.
					packageDependencies[packageName].AllDependencies[current] = null;
					CollectTransitiveDependencies(packageName, current);
				}
			}
		}
	}

	/// <summary>
	/// A package is part of a cycle exactly when its own name appears in its transitive closure, so
	/// one such package is enough to return false.
	/// </summary>
	private bool IsPackageStructureAcyclic() {
		foreach (string key in packageDependencies.Keys) {
			if (packageDependencies[key].AllDependencies.ContainsKey(key)) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Collects repository and incoming RelTypes for the incoming packages, rejects repeated
	/// attribute names, pairs renames, marks missing RelTypes as deleted, and finally classifies
	/// every entry still at None as Update or Add.
	/// </summary>
	private void AnalyzeRelTypes(ICollection<XmlElement> rootElements) {
		IDictionary<UsefulPair<string, string>, object> existing = new Dictionary<UsefulPair<string, string>, object>();
		CollectMainTypes(ModelItemType.RelType, "RelTypes/RelType", existing, relTypeAnalyses);
		CheckDuplicateAttributes(relTypeAnalyses);
		AnalyzeRenames(existing, relTypeAnalyses);
		MarkMissingRelTypesAsDeleted(existing);
		// Setting fields on the stored MainTypeAnalysis objects while enumerating Keys is allowed,
		// because the dictionary itself is not changed.
		foreach (UsefulPair<string, string> key in relTypeAnalyses.Keys) {
			MainTypeAnalysis analysis = relTypeAnalyses[key];
			// Entries already given Rename, Renamed or Delete in the earlier steps keep that
			// action.
			if (analysis.Action != ModelUpdateAnalysisAction.None) {
				continue;
			}
			// The repository is searched by name alone, so a RelType name counts as unique across
			// all packages.
			if (repository.TryGetRelTypeByName(key.Second, out var relType)) {
				string name = relType.Package.Name;
				if (name == key.First) {
					analysis.Action = ModelUpdateAnalysisAction.Update;
					analysis.Allowed = true;
				} else {
					bool duplicate = false;
					MainTypeAnalysis existingAnalysis = null;
					var pair = new UsefulPair<string, string>(name, relType.Name);
					if (relTypeAnalyses.TryGetValue(pair, out existingAnalysis)) {
						// An existing same-named RelType in another package blocks the Add unless
						// its (package, name) entry here is an allowed Delete. Example: "Link" in
						// repository package A and incoming only in B becomes an allowed Add when
						// A is incoming and drops it; if A is not an incoming package, (A, Link)
						// has no entry and the Add is refused.
						if (existingAnalysis.Action != ModelUpdateAnalysisAction.Delete || (existingAnalysis.Action == ModelUpdateAnalysisAction.Delete && !existingAnalysis.Allowed)) {
							duplicate = true;
						}
					} else {
						duplicate = true;
					}
					if (duplicate) {
						string text = "RelType [" + key.Second + "] can not be added: duplicate RelType";
						ReportError(text, ExceptionHelper.CreateXmlError1400(null, text));
						// The entry is still recorded as Add so that its key appears in the
						// results, but flagged as not allowed.
						analysis.Allowed = false;
						analysis.Action = ModelUpdateAnalysisAction.Add;
					} else {
						analysis.Action = ModelUpdateAnalysisAction.Add;
						analysis.Allowed = true;
					}
				}
			} else {
				analysis.Action = ModelUpdateAnalysisAction.Add;
				analysis.Allowed = true;
			}
		}
	}

	/// <summary>
	/// Every repository RelType of an incoming package that is neither incoming nor already
	/// recorded as Renamed becomes an allowed Delete with no element; RelType removal is never
	/// checked for references.
	/// </summary>
	private void MarkMissingRelTypesAsDeleted(IDictionary<UsefulPair<string, string>, object> existing) {
		foreach (UsefulPair<string, string> key in existing.Keys) {
			if (!relTypeAnalyses.ContainsKey(key)) {
				MainTypeAnalysis analysis = new MainTypeAnalysis();
				analysis.Action = ModelUpdateAnalysisAction.Delete;
				analysis.Allowed = true;
				relTypeAnalyses.Add(key, analysis);
			}
		}
	}

	/// <summary>
	/// Same sequence as AnalyzeRelTypes, but deletions are checked against RelType references and
	/// subtypes, which is why RelTypes must be analysed first.
	/// </summary>
	private void AnalyzeObjTypes(ICollection<XmlElement> rootElements) {
		IDictionary<UsefulPair<string, string>, object> existing = new Dictionary<UsefulPair<string, string>, object>();
		CollectMainTypes(ModelItemType.ObjType, "ObjTypes/ObjType", existing, objTypeAnalyses);
		CheckDuplicateAttributes(objTypeAnalyses);
		AnalyzeRenames(existing, objTypeAnalyses);
		AnalyzeObjTypeDeletions(existing);
		foreach (UsefulPair<string, string> key in objTypeAnalyses.Keys) {
			MainTypeAnalysis analysis = objTypeAnalyses[key];
			if (analysis.Action != ModelUpdateAnalysisAction.None) {
				continue;
			}
			if (repository.TryGetObjTypeByName(key.Second, out var objType)) {
				string name = objType.Package.Name;
				if (name == key.First) {
					analysis.Action = ModelUpdateAnalysisAction.Update;
					analysis.Allowed = true;
				} else {
					bool duplicate = false;
					MainTypeAnalysis existingAnalysis = null;
					var pair = new UsefulPair<string, string>(name, objType.Name);
					if (objTypeAnalyses.TryGetValue(pair, out existingAnalysis)) {
						if (existingAnalysis.Action != ModelUpdateAnalysisAction.Delete || (existingAnalysis.Action == ModelUpdateAnalysisAction.Delete && !existingAnalysis.Allowed)) {
							duplicate = true;
						}
					} else {
						duplicate = true;
					}
					if (duplicate) {
						string text = "ObjType [" + key.Second + "] can not be added: duplicate ObjType";
						ReportError(text, ExceptionHelper.CreateXmlError1400(null, text));
						analysis.Action = ModelUpdateAnalysisAction.Add;
						analysis.Allowed = false;
					} else {
						analysis.Action = ModelUpdateAnalysisAction.Add;
						analysis.Allowed = true;
					}
				}
			} else {
				analysis.Action = ModelUpdateAnalysisAction.Add;
				analysis.Allowed = true;
			}
		}
	}

	/// <summary>
	/// Each missing key is checked in turn. A key already handled earlier by the subtype recursion
	/// is recognised inside AnalyzeObjTypeDeletion and is not added twice.
	/// </summary>
	private void AnalyzeObjTypeDeletions(IDictionary<UsefulPair<string, string>, object> existing) {
		foreach (UsefulPair<string, string> key in existing.Keys) {
			AnalyzeObjTypeDeletion(key);
		}
	}

	/// <summary>
	/// Decides whether a repository ObjType missing from the incoming model may be deleted, records
	/// a Delete entry with that verdict, and returns true only for an allowed Delete. It recurses
	/// into repository subtypes that have no entry yet.
	/// </summary>
	private bool AnalyzeObjTypeDeletion(UsefulPair<string, string> key) {
		bool result = false;
		bool deletable = true;
		string objTypeName = key.Second;
		string message = "";
		bool movedToOtherPackage = false;
		// Recursion can reach subtypes in packages that are not part of the incoming model; these
		// are left unrecorded and count as not deletable, which blocks their supertype.
		if (!packageDependencies.ContainsKey(key.First)) {
			return false;
		}
		// An incoming entry with the same name in another package, carrying an element and not a
		// Rename, marks the type as moved; a moved type is not blocked by RelType references.
		foreach (var otherKey in objTypeAnalyses.Keys) {
			string otherPackageName = otherKey.First;
			string otherObjTypeName = otherKey.Second;
			var pair = new UsefulPair<string, string>(otherPackageName, otherObjTypeName);
			MainTypeAnalysis otherAnalysis = objTypeAnalyses[pair];
			if (objTypeName == otherObjTypeName && key.First != otherPackageName && otherAnalysis.Action != ModelUpdateAnalysisAction.Rename && otherAnalysis.Element != null) {
				movedToOtherPackage = true;
				break;
			}
		}
		if (!objTypeAnalyses.ContainsKey(key)) {
			MainTypeAnalysis analysis = new MainTypeAnalysis();
			IEnumerator<UsefulPair<string, string>> relTypeKeys = relTypeAnalyses.Keys.GetEnumerator();
			while (deletable && relTypeKeys.MoveNext()) {
				UsefulPair<string, string> relTypeKey = relTypeKeys.Current;
				XmlElement relTypeElement = relTypeAnalyses[relTypeKey].Element;
				// Delete and Renamed RelType entries have no element and cannot reference anything
				// in the incoming model.
				if (relTypeElement == null) {
					continue;
				}
				foreach (XmlElement fromRef in relTypeElement.SelectNodes("ObjTypesFrom/ObjTypeRef")) {
					string fromName = fromRef.GetAttribute("Name");
					// Matching is by ObjType name only. The loop keeps scanning the RelType's
					// references, so the message names the last RelType found before the outer
					// loop stops.
					if (objTypeName.Equals(fromName) && !movedToOtherPackage) {
						deletable = false;
						message = "ObjType [" + objTypeName + "] cannot be removed:  referenced by RelType [" + relTypeKey.Second + "]";
					}
				}
				foreach (XmlElement toRef in relTypeElement.SelectNodes("ObjTypesTo/ObjTypeRef")) {
					string toName = toRef.GetAttribute("Name");
					if (objTypeName.Equals(toName) && !movedToOtherPackage) {
						deletable = false;
						message = "ObjType [" + objTypeName + "] cannot be removed:  referenced by RelType [" + relTypeKey.Second + "]";
					}
				}
			}
			// Subtypes come from the repository's view of the type, looked up by name; each one is
			// checked while the type is still deletable.
			IEnumerable<IObjType> subtypeList = repository.GetObjTypeByName(objTypeName).GetSubtypes();
			IEnumerator<IObjType> subtypes = subtypeList.GetEnumerator();
			while (deletable && subtypes.MoveNext()) {
				IObjType subtype = subtypes.Current;
				UsefulPair<string, string> subtypeKey = UsefulPair.Create(subtype.Package.Name, subtype.Name);
				if (objTypeAnalyses.ContainsKey(subtypeKey)) {
					// A subtype whose own deletion was refused blocks this type, while an allowed
					// Delete subtype does not. Any other subtype blocks only if its incoming
					// element still lists this type among its Supertypes.
					if (objTypeAnalyses[subtypeKey].Action == ModelUpdateAnalysisAction.Delete && !objTypeAnalyses[subtypeKey].Allowed) {
						message = "ObjType [" + objTypeName + "] cannot be removed: it has a SubType [" + subtypeKey.Second + "]";
						deletable = false;
					} else if (objTypeAnalyses[subtypeKey].Action != ModelUpdateAnalysisAction.Delete) {
						XmlElement subtypeElement = null;
						// A Renamed subtype has no element of its own, so the supertype references
						// are read from the element of its rename target.
						if (objTypeAnalyses[subtypeKey].Action == ModelUpdateAnalysisAction.Renamed) {
							subtypeElement = GetRenameTargetElement(ModelItemType.ObjType, subtypeKey.First, subtypeKey.Second);
						} else {
							subtypeElement = objTypeAnalyses[subtypeKey].Element;
						}
						IEnumerator supertypeRefs = subtypeElement.SelectNodes("Supertypes/ObjTypeRef").GetEnumerator();
						while (deletable && supertypeRefs.MoveNext()) {
							string supertypeName = ((XmlElement)supertypeRefs.Current).GetAttribute("Name");
							if (objTypeName.Equals(supertypeName)) {
								message = "ObjType [" + objTypeName + "] can not be removed: it has a SubType [" + subtypeKey.Second + "]";
								deletable = false;
							}
						}
					}
				} else if (!AnalyzeObjTypeDeletion(subtypeKey)) {
					message = "ObjType [" + objTypeName + "] can not be removed: it has one or more SubTypes.";
					deletable = false;
				}
			}
			if (deletable) {
				analysis.Action = ModelUpdateAnalysisAction.Delete;
				analysis.Allowed = true;
				result = true;
			} else {
				ReportError(message, ExceptionHelper.CreateXmlError1400(null, message));
				analysis.Action = ModelUpdateAnalysisAction.Delete;
				analysis.Allowed = false;
				result = false;
			}
			// The Delete entry is stored whatever the verdict, so later lookups and the
			// classification loop skip this key.
			objTypeAnalyses.Add(key, analysis);
		} else {
			// The key already has an entry: an incoming type, a Renamed entry, or a subtype
			// handled earlier by recursion. Only an allowed Delete counts as deletable.
			result = ((objTypeAnalyses[key].Action != ModelUpdateAnalysisAction.Delete || !objTypeAnalyses[key].Allowed) ? false : true);
		}
		return result;
	}

	/// <summary>
	/// Runs after ObjTypes and RelTypes are classified, because the usage checks read their
	/// incoming elements and actions. No duplicate-attribute check is made here.
	/// </summary>
	private void AnalyzeAttrTypes(ICollection<XmlElement> rootElements) {
		IDictionary<UsefulPair<string, string>, object> existing = new Dictionary<UsefulPair<string, string>, object>();
		CollectMainTypes(ModelItemType.AttrType, "AttrTypes/AttrType", existing, attrTypeAnalyses);
		AnalyzeRenames(existing, attrTypeAnalyses);
		AnalyzeAttrTypeDeletions(existing);
		foreach (UsefulPair<string, string> key in attrTypeAnalyses.Keys) {
			MainTypeAnalysis analysis = attrTypeAnalyses[key];
			if (analysis.Action != ModelUpdateAnalysisAction.None) {
				continue;
			}
			if (repository.TryGetAttrTypeByName(key.Second, out var attrType)) {
				string name = attrType.Package.Name;
				if (name == key.First) {
					analysis.Action = ModelUpdateAnalysisAction.Update;
					analysis.Allowed = true;
				} else {
					bool duplicate = false;
					MainTypeAnalysis existingAnalysis = null;
					var pair = new UsefulPair<string, string>(name, attrType.Name);
					if (attrTypeAnalyses.TryGetValue(pair, out existingAnalysis)) {
						if (existingAnalysis.Action != ModelUpdateAnalysisAction.Delete || (existingAnalysis.Action == ModelUpdateAnalysisAction.Delete && !existingAnalysis.Allowed)) {
							duplicate = true;
						}
					} else {
						duplicate = true;
					}
					if (duplicate) {
						string text = "AttrType [" + key.Second + "] can not be added: duplicate AttrType";
						ReportError(text, ExceptionHelper.CreateXmlError1400(null, text));
						analysis.Action = ModelUpdateAnalysisAction.Add;
						analysis.Allowed = false;
					} else {
						analysis.Action = ModelUpdateAnalysisAction.Add;
						analysis.Allowed = true;
					}
				}
			} else {
				analysis.Action = ModelUpdateAnalysisAction.Add;
				analysis.Allowed = true;
			}
		}
	}

	private void AnalyzeAttrTypeDeletions(IDictionary<UsefulPair<string, string>, object> existing) {
		foreach (UsefulPair<string, string> key in existing.Keys) {
			AnalyzeAttrTypeDeletion(key);
		}
	}

	/// <summary>
	/// Decides whether a repository AttrType missing from the incoming model may be deleted and
	/// records the verdict as a Delete entry; keys already analysed, such as Renamed ones, are left
	/// alone.
	/// </summary>
	private void AnalyzeAttrTypeDeletion(UsefulPair<string, string> key) {
		string message = "";
		if (attrTypeAnalyses.ContainsKey(key)) {
			return;
		}
		bool deletable = true;
		IEnumerator<UsefulPair<string, string>> objTypeKeys = objTypeAnalyses.Keys.GetEnumerator();
		IEnumerator<UsefulPair<string, string>> relTypeKeys = relTypeAnalyses.Keys.GetEnumerator();
		bool movedToOtherPackage = false;
		// Same move test as for ObjTypes: the name appears in another package through an incoming
		// element that is not a Rename.
		foreach (UsefulPair<string, string> otherKey in attrTypeAnalyses.Keys) {
			string otherPackageName = otherKey.First;
			string otherAttrTypeName = otherKey.Second;
			var pair = new UsefulPair<string, string>(otherPackageName, otherAttrTypeName);
			MainTypeAnalysis otherAnalysis = attrTypeAnalyses[pair];
			if (key.Second == otherAttrTypeName && key.First != otherPackageName && otherAnalysis.Action != ModelUpdateAnalysisAction.Rename && otherAnalysis.Element != null) {
				movedToOtherPackage = true;
				break;
			}
		}
		while (deletable && objTypeKeys.MoveNext()) {
			MainTypeAnalysis objTypeAnalysis = objTypeAnalyses[objTypeKeys.Current];
			// Delete and Renamed entries are skipped, both because they have no element to read
			// and because they no longer represent a type in the new model.
			if (objTypeAnalysis.Action == ModelUpdateAnalysisAction.Delete || objTypeAnalysis.Action == ModelUpdateAnalysisAction.Renamed) {
				continue;
			}
			XmlElement objTypeElement = objTypeAnalysis.Element;
			foreach (XmlElement attributeElement in objTypeElement.SelectNodes("Attributes/Attribute")) {
				string attrTypeRef = attributeElement.GetAttribute("AttrTypeRef");
				// Usage is matched by the AttrTypeRef name only, and a single use anywhere stops
				// both loops through the deletable flag.
				if (key.Second.Equals(attrTypeRef)) {
					message = "AttrType [" + key.Second + "] cannot be removed, it is used by ObjType [" + objTypeElement.GetAttribute("Name") + "]";
					deletable = false;
				}
			}
		}
		while (deletable && relTypeKeys.MoveNext()) {
			MainTypeAnalysis relTypeAnalysis = relTypeAnalyses[relTypeKeys.Current];
			if (relTypeAnalysis.Action == ModelUpdateAnalysisAction.Delete || relTypeAnalysis.Action == ModelUpdateAnalysisAction.Renamed) {
				continue;
			}
			XmlElement relTypeElement = relTypeAnalysis.Element;
			foreach (XmlElement attributeElement in relTypeElement.SelectNodes("Attributes/Attribute")) {
				string attrTypeRef = attributeElement.GetAttribute("AttrTypeRef");
				if (key.Second.Equals(attrTypeRef)) {
					message = "AttrType [" + key.Second + "] cannot be removed, it is used by RelType [" + relTypeElement.GetAttribute("Name") + "]";
					deletable = false;
				}
			}
		}
		MainTypeAnalysis analysis = new MainTypeAnalysis();
		// A move to another package allows the Delete even when the AttrType is still referenced,
		// so no error is reported for it.
		if (deletable || movedToOtherPackage) {
			analysis.Action = ModelUpdateAnalysisAction.Delete;
			analysis.Allowed = true;
		} else {
			ReportError(message, ExceptionHelper.CreateXmlError1400(null, message));
			analysis.Action = ModelUpdateAnalysisAction.Delete;
			analysis.Allowed = false;
		}
		attrTypeAnalyses.Add(key, analysis);
	}

	/// <summary>
	/// Only when DetectMovedAttributes is set. For each updated or renamed ObjType it looks for
	/// repository attributes missing from the incoming element and searches related types for them,
	/// then builds the target index and drops every move whose target is claimed more than once.
	/// </summary>
	private void AnalyzeMovedAttributes() {
		if (!detectMovedAttributes) {
			return;
		}
		foreach (UsefulPair<string, string> key in objTypeAnalyses.Keys) {
			MainTypeAnalysis analysis = objTypeAnalyses[key];
			ModelUpdateAnalysisAction action = analysis.Action;
			if (action != ModelUpdateAnalysisAction.Update && action != ModelUpdateAnalysisAction.Rename) {
				continue;
			}
			// A renamed type is looked up in the repository under its old name, from RenamedFrom,
			// because the new name does not exist there yet.
			string objTypeName = ((action != ModelUpdateAnalysisAction.Rename) ? key.Second : analysis.RenamedFrom.Second);
			IObjType objType = repository.GetObjTypeByName(objTypeName);
			IDictionary<string, object> attributeNames = new Dictionary<string, object>();
			ICollection<MainTypeAnalysisKey> relatedTypeKeys = GetRelatedObjTypes(key.First, key.Second);
			// Add cannot meet a repeated name here, because CheckDuplicateAttributes has already
			// thrown for any main type with repeated attribute names.
			foreach (XmlElement attributeElement in analysis.Element.SelectNodes("Attributes/Attribute")) {
				attributeNames.Add(attributeElement.GetAttribute("Name"), null);
			}
			foreach (IAttrDef attrDef in objType.GetAttrDefs(false)) {
				if (!attributeNames.ContainsKey(attrDef.Name)) {
					FindMovedAttribute(relatedTypeKeys, attrDef, key.First, key.Second);
				}
			}
		}
		ICollection<UsefulPair<string, string>> ambiguousSourceKeys = new List<UsefulPair<string, string>>();
		ICollection<UsefulPair<string, string>> ambiguousTargetKeys = new List<UsefulPair<string, string>>();
		foreach (UsefulPair<string, string> sourceKey in attributeMovesBySource.Keys) {
			AttributeMove move = attributeMovesBySource[sourceKey];
			// The target key pairs the target ObjType name with the attribute name from the source
			// key.
			UsefulPair<string, string> targetKey = new UsefulPair<string, string>(move.Target.mainTypeName, sourceKey.Second);
			// Two sources moving the same attribute name into the same target are ambiguous.
			// Example: A.x and B.x both moving to C collide on (C, x); the first was already added
			// and is removed below.
			if (attributeMovesByTarget.ContainsKey(targetKey)) {
				ambiguousTargetKeys.Add(targetKey);
			} else {
				attributeMovesByTarget.Add(targetKey, move);
			}
		}
		// For every contested target, all source keys that point at it are collected and the
		// target entry is dropped, so that neither side of the move remains.
		foreach (UsefulPair<string, string> targetKey in ambiguousTargetKeys) {
			string targetTypeName = targetKey.First;
			string attributeName = targetKey.Second;
			foreach (UsefulPair<string, string> sourceKey in attributeMovesBySource.Keys) {
				AttributeMove move = attributeMovesBySource[sourceKey];
				if (attributeName == sourceKey.Second && targetTypeName == move.Target.mainTypeName) {
					ambiguousSourceKeys.Add(sourceKey);
				}
			}
			if (attributeMovesByTarget.ContainsKey(targetKey)) {
				attributeMovesByTarget.Remove(targetKey);
			}
		}
		foreach (UsefulPair<string, string> sourceKey in ambiguousSourceKeys) {
			if (attributeMovesBySource.ContainsKey(sourceKey)) {
				attributeMovesBySource.Remove(sourceKey);
			}
		}
	}

	/// <summary>
	/// Records a move when exactly one related ObjType gained a new attribute with the same name as
	/// attrDef and the expected AttrType reference; a match in more than one related type records
	/// none.
	/// </summary>
	private void FindMovedAttribute(ICollection<MainTypeAnalysisKey> relatedTypeKeys, IAttrDef attrDef, string packageName, string objTypeName) {
		ICollection<UsefulPair<string, string>> ambiguousKeys = new List<UsefulPair<string, string>>();
		string attrTypeName = attrDef.AttrType.Name;
		string attrTypePackageName = attrDef.AttrType.Package.Name;
		string expectedAttrTypeName = null;
		// If the attribute's AttrType is being renamed, the incoming attribute should reference
		// the new name. Example: type "P.Len" renamed to "P.Length" requires AttrTypeRef
		// "P.Length".
		if (attrTypeAnalyses.ContainsKey(UsefulPair.Create(attrTypePackageName, attrTypeName))) {
			MainTypeAnalysis attrTypeAnalysis = attrTypeAnalyses[UsefulPair.Create(attrTypePackageName, attrTypeName)];
			if (attrTypeAnalysis.Action == ModelUpdateAnalysisAction.Renamed) {
				expectedAttrTypeName = attrTypeAnalysis.RenamedTo.Second;
			} else {
				expectedAttrTypeName = attrTypeName;
			}
		} else {
			expectedAttrTypeName = attrTypeName;
		}
		foreach (MainTypeAnalysisKey relatedTypeKey in relatedTypeKeys) {
			MainTypeAnalysis relatedAnalysis = objTypeAnalyses[UsefulPair.Create(relatedTypeKey.packageName, relatedTypeKey.mainTypeName)];
			bool existsInRepository = true;
			IObjType relatedObjType = null;
			// Updated related types are compared with their repository version under the same
			// name, and renamed ones under their old name; Added types have no repository version,
			// so all their attributes count as new.
			if (relatedAnalysis.Action == ModelUpdateAnalysisAction.Update) {
				relatedObjType = repository.GetObjTypeByName(relatedTypeKey.mainTypeName);
				relatedObjType.GetAttrDefs(false);
			} else if (relatedAnalysis.Action == ModelUpdateAnalysisAction.Rename) {
				MainTypeAnalysisKey renameSource = GetRenameSource(ModelItemType.ObjType, relatedTypeKey.packageName, relatedTypeKey.mainTypeName);
				relatedObjType = repository.GetObjTypeByName(renameSource.mainTypeName);
				relatedObjType.GetAttrDefs(false);
			} else {
				existsInRepository = false;
			}
			// The element is never null here, because GetRelatedObjTypes only collects Add, Update
			// and Rename entries, which all come from incoming elements.
			foreach (XmlElement attributeElement in relatedAnalysis.Element.SelectNodes("Attributes/Attribute")) {
				string attributeName = attributeElement.GetAttribute("Name");
				string attrTypeRef = attributeElement.GetAttribute("AttrTypeRef");
				bool isNewAttribute = true;
				if (existsInRepository) {
					if (relatedObjType.TryGetAttrDefByName(attributeName, out IAttrDef existingAttrDef)) {
						isNewAttribute = false;
					}
				}
				// Only an attribute that the related type did not already have in the repository
				// can be the destination of a move.
				if (isNewAttribute && attrDef.Name.Equals(attributeName) && expectedAttrTypeName.Equals(attrTypeRef)) {
					AttributeMove move = new AttributeMove();
					move.Element = attributeElement;
					move.Source = new MainTypeAnalysisKey();
					move.Source.packageName = packageName;
					move.Source.mainTypeName = objTypeName;
					move.Target = new MainTypeAnalysisKey();
					move.Target.packageName = relatedTypeKey.packageName;
					move.Target.mainTypeName = relatedTypeKey.mainTypeName;
					// A second related type matching the same source makes the move ambiguous.
					// Example: x dropped from A and new in both supertype S and subtype B; the key
					// is removed after the loop.
					if (attributeMovesBySource.ContainsKey(UsefulPair.Create(objTypeName, attrDef.Name))) {
						ambiguousKeys.Add(UsefulPair.Create(objTypeName, attrDef.Name));
						break;
					}
					attributeMovesBySource.Add(UsefulPair.Create(objTypeName, attrDef.Name), move);
					break;
				}
			}
		}
		foreach (UsefulPair<string, string> ambiguousKey in ambiguousKeys) {
			if (attributeMovesBySource.ContainsKey(ambiguousKey)) {
				attributeMovesBySource.Remove(ambiguousKey);
			}
		}
	}

	/// <summary>
	/// Related types are the transitive supertypes followed by the transitive subtypes, both
	/// resolved within the incoming model only.
	/// </summary>
	private ICollection<MainTypeAnalysisKey> GetRelatedObjTypes(string packageName, string objTypeName) {
		ICollection<MainTypeAnalysisKey> collection = new List<MainTypeAnalysisKey>();
		CollectSupertypes(collection, packageName, objTypeName);
		CollectSubtypes(collection, packageName, objTypeName);
		return collection;
	}

	private void CollectSupertypes(ICollection<MainTypeAnalysisKey> keys, string packageName, string objTypeName) {
		// Supertype references carry only a name, so the package is taken from the first Add,
		// Update or Rename entry with that name. A supertype known only to the repository is not
		// resolved and is skipped.
		foreach (XmlElement supertypeRef in objTypeAnalyses[UsefulPair.Create(packageName, objTypeName)].Element.SelectNodes("Supertypes/ObjTypeRef")) {
			string supertypeName = supertypeRef.GetAttribute("Name");
			string supertypePackageName = "";
			foreach (UsefulPair<string, string> key in objTypeAnalyses.Keys) {
				MainTypeAnalysis analysis = objTypeAnalyses[key];
				if ((analysis.Action == ModelUpdateAnalysisAction.Add || analysis.Action == ModelUpdateAnalysisAction.Update || analysis.Action == ModelUpdateAnalysisAction.Rename) && supertypeName.Equals(key.Second)) {
					supertypePackageName = key.First;
					break;
				}
			}
			if (supertypePackageName != null && !"".Equals(supertypePackageName)) {
				MainTypeAnalysisKey mainTypeAnalysisKey = new MainTypeAnalysisKey();
				mainTypeAnalysisKey.mainTypeName = supertypeName;
				mainTypeAnalysisKey.packageName = supertypePackageName;
				// A key that is already in the list is not expanded again, which ends the
				// recursion on inheritance cycles, and the cycle is reported through ReportError.
				if (!keys.Contains(mainTypeAnalysisKey)) {
					keys.Add(mainTypeAnalysisKey);
					CollectSupertypes(keys, supertypePackageName, supertypeName);
				} else {
					string text = "There are cyclic inheritance dependencies in incoming data model.";
					ReportError(text, ExceptionHelper.CreateXmlError1400(null, text));
				}
			}
		}
	}

	/// <summary>
	/// Scans every live incoming ObjType whose Supertypes list names objTypeName, matched by name
	/// only, and recurses from each one to gather subtypes at every depth.
	/// </summary>
	private void CollectSubtypes(ICollection<MainTypeAnalysisKey> keys, string packageName, string objTypeName) {
		foreach (UsefulPair<string, string> key in objTypeAnalyses.Keys) {
			MainTypeAnalysis analysis = objTypeAnalyses[key];
			if (analysis.Action != ModelUpdateAnalysisAction.Add && analysis.Action != ModelUpdateAnalysisAction.Update && analysis.Action != ModelUpdateAnalysisAction.Rename) {
				continue;
			}
			foreach (XmlElement supertypeRef in analysis.Element.SelectNodes("Supertypes/ObjTypeRef")) {
				string supertypeName = supertypeRef.GetAttribute("Name");
				if (!objTypeName.Equals(supertypeName)) {
					continue;
				}
				MainTypeAnalysisKey mainTypeAnalysisKey = new MainTypeAnalysisKey();
				mainTypeAnalysisKey.packageName = key.First;
				mainTypeAnalysisKey.mainTypeName = key.Second;
				if (!keys.Contains(mainTypeAnalysisKey)) {
					keys.Add(mainTypeAnalysisKey);
					CollectSubtypes(keys, mainTypeAnalysisKey.packageName, mainTypeAnalysisKey.mainTypeName);
				} else {
					string text = "There are cyclic inheritance dependencies in incoming data model.";
					ReportError(text, ExceptionHelper.CreateXmlError1400(null, text));
				}
			}
		}
	}

	/// <summary>
	/// Only when DetectRenames is set. Each repository type of an incoming package that is missing
	/// from the incoming model is offered to AnalyzeRename.
	/// </summary>
	private void AnalyzeRenames(IDictionary<UsefulPair<string, string>, object> existing, IDictionary<UsefulPair<string, string>, MainTypeAnalysis> analyses) {
		if (!detectRenames) {
			return;
		}
		foreach (UsefulPair<string, string> key in existing.Keys) {
			if (!analyses.ContainsKey(key)) {
				AnalyzeRename(key, existing, analyses);
			}
		}
	}

	/// <summary>
	/// Pairs a missing repository key with an incoming key that is new to the repository and has
	/// the same short name. Both names must be prefixed by their own package, so renames here are
	/// moves between packages; for AttrTypes the value type and unit must also match.
	/// </summary>
	private void AnalyzeRename(UsefulPair<string, string> oldKey, IDictionary<UsefulPair<string, string>, object> existing, IDictionary<UsefulPair<string, string>, MainTypeAnalysis> analyses) {
		MainTypeAnalysis analysis = new MainTypeAnalysis();
		bool renameFound = false;
		UsefulPair<string, string> newKey = default(UsefulPair<string, string>);
		string oldPackageName = oldKey.First;
		string oldName = oldKey.Second;
		// Example: (P1, "P1.Speed") qualifies, while (P1, "Speed") or (P1, "P2.Speed") does not,
		// so no rename is sought for such names.
		if (!IsQualifiedByPackage(oldPackageName, oldName)) {
			return;
		}
		string oldShortName = oldName.Substring(oldName.LastIndexOf('.') + 1);
		foreach (UsefulPair<string, string> key in analyses.Keys) {
			MainTypeAnalysis candidate = analyses[key];
			// Only incoming keys still at None and absent from the repository are candidates; once
			// marked as Rename a candidate is no longer at None, so it cannot be claimed twice.
			if (candidate.Action != ModelUpdateAnalysisAction.None || existing.ContainsKey(key)) {
				continue;
			}
			string candidatePackageName = key.First;
			string candidateName = key.Second;
			if (!IsQualifiedByPackage(candidatePackageName, candidateName)) {
				continue;
			}
			string candidateShortName = candidateName.Substring(candidateName.LastIndexOf('.') + 1);
			bool compatible = true;
			XmlElement candidateElement = candidate.Element;
			// Only elements with a Type attribute get the value-type and unit comparison against
			// the repository AttrType under the old name.
			if (candidateElement.HasAttribute("Type")) {
				IAttrType attrTypeByName = repository.GetAttrTypeByName(oldName);
				AttrValueType valueType = RaltaDor.IceNet.CoreImpl.Base.XmlConvert.AttrValueTypeXm2Md(candidateElement.GetAttribute("Type"));
				if (attrTypeByName.ValueType != valueType) {
					compatible = false;
				}
				if (attrTypeByName.Uom != candidateElement.GetAttribute("Unit")) {
					compatible = false;
				}
			}
			// The first compatible candidate wins. Example: missing (P1, "P1.Speed") and new (P2,
			// "P2.Speed") share "Speed", so the new key becomes Rename and the old key Renamed.
			if (oldShortName.Equals(candidateShortName) && compatible) {
				renameFound = true;
				newKey = key;
				candidate.Action = ModelUpdateAnalysisAction.Rename;
				candidate.Allowed = true;
				candidate.RenamedFrom = oldKey;
				break;
			}
		}
		// The old key is added only after the loop, so the enumeration over analyses is not
		// disturbed; without a match no entry is added and the key is later handled by deletion
		// analysis.
		if (renameFound) {
			analysis.Action = ModelUpdateAnalysisAction.Renamed;
			analysis.Allowed = true;
			analysis.RenamedTo = newKey;
			analyses.Add(oldKey, analysis);
		}
	}

	/// <summary>
	/// Throws directly, not through ReportError, when one main type lists the same attribute Name
	/// twice; entries without an element are skipped.
	/// </summary>
	private void CheckDuplicateAttributes(IDictionary<UsefulPair<string, string>, MainTypeAnalysis> analyses) {
		foreach (UsefulPair<string, string> key in analyses.Keys) {
			MainTypeAnalysis analysis = analyses[key];
			if (analysis.Element == null) {
				continue;
			}
			IDictionary<string, object> dictionary = new Dictionary<string, object>();
			IEnumerator attributeElements = analysis.Element.SelectNodes("Attributes/Attribute").GetEnumerator();
			while (attributeElements.MoveNext()) {
				string attribute = ((XmlElement)attributeElements.Current).GetAttribute("Name");
				if (dictionary.ContainsKey(attribute)) {
					ExceptionHelper.ThrowXmlError1400(null, "Duplicate attribute definition [" + attribute + "] in MainType [" + key.First + "." + key.Second + "]");
				} else {
					dictionary[attribute] = null;
				}
			}
		}
	}

	/// <summary>
	/// The names dictionary is shared by all packages, so an incoming type name may appear only
	/// once across the whole model, which matches the name-only repository lookups. Example:
	/// ObjType "Pump" in packages A and B throws.
	/// </summary>
	private void CollectMainTypes(ModelItemType itemType, string xpath, IDictionary<UsefulPair<string, string>, object> existing, IDictionary<UsefulPair<string, string>, MainTypeAnalysis> analyses) {
		IDictionary<string, object> dictionary = new Dictionary<string, object>();
		foreach (XmlElement packageElement in packageElements) {
			string packageName = packageElement.GetAttribute("Name");
			// Repository types are gathered only for packages that are also part of the incoming
			// model.
			CollectExistingMainTypes(packageName, itemType, existing);
			CollectIncomingMainTypes(packageElement, packageName, xpath, analyses, dictionary);
		}
	}

	private void CollectIncomingMainTypes(XmlElement packageElement, string packageName, string xpath, IDictionary<UsefulPair<string, string>, MainTypeAnalysis> analyses, IDictionary<string, object> names) {
		foreach (XmlElement mainTypeElement in packageElement.SelectNodes(xpath)) {
			string attribute = mainTypeElement.GetAttribute("Name");
			var pair = new UsefulPair<string, string>(packageName, attribute);
			MainTypeAnalysis analysis = new MainTypeAnalysis();
			analysis.Action = ModelUpdateAnalysisAction.None;
			analysis.Element = mainTypeElement;
			// Duplicate names throw immediately regardless of ContinueOnError; the analysis entry
			// built just above is then discarded.
			if (names.ContainsKey(attribute)) {
				ExceptionHelper.ThrowXmlError1400(null, "Duplicate MainType definition [" + attribute + "]");
			} else {
				names[attribute] = null;
				analyses[pair] = analysis;
			}
		}
	}

	/// <summary>
	/// A package not yet in the repository contributes no existing types, so everything incoming in
	/// it can only be added.
	/// </summary>
	private void CollectExistingMainTypes(string packageName, ModelItemType itemType, IDictionary<UsefulPair<string, string>, object> existing) {
		if (!repository.TryGetPackageByName(packageName, out var package)) {
			return;
		}
		switch (itemType) {
		case ModelItemType.RelType:
			foreach (IRelType relType in package.GetRelTypes()) {
				existing.Add(UsefulPair.Create(packageName, relType.Name), null);
			}
			break;
		case ModelItemType.ObjType:
			foreach (IObjType objType in package.GetObjTypes()) {
				existing.Add(UsefulPair.Create(packageName, objType.Name), null);
			}
			break;
		case ModelItemType.AttrType:
			{
				foreach (IAttrType attrType in package.GetAttrTypes()) {
					existing.Add(UsefulPair.Create(packageName, attrType.Name), null);
				}
				break;
			}
		}
	}

	/// <summary>
	/// True only when the name is "&lt;package&gt;.&lt;short&gt;" with a non-empty short part.
	/// Example: ("P1", "P1.Speed") is true; ("P1", ".x") gives index 0 and is false; ("P1", "P1.")
	/// has an empty short part and is false.
	/// </summary>
	private bool IsQualifiedByPackage(string packageName, string typeName) {
		bool result = false;
		int num = typeName.LastIndexOf('.');
		if (num > 0) {
			string value = typeName.Substring(num + 1);
			string value2 = typeName.Substring(0, num);
			if (packageName.Equals(value2) && !"".Equals(value)) {
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Records the message and clears IsValid before deciding whether to throw, so both are set
	/// even when the exception ends the analysis.
	/// </summary>
	private void ReportError(string message, Exception exception) {
		isValid = false;
		errorMessages.Add(message);
		if (!continueOnError) {
			throw exception;
		}
	}

	/// <summary>
	/// Edge function for the package sort: maps a package's direct dependency names to incoming
	/// package elements, dropping names that match no incoming package.
	/// </summary>
	private IEnumerable<XmlElement> GetPackageDependencies(XmlElement packageElement) {
		ICollection<string> keys = packageDependencies[packageElement.GetAttribute("Name")].DirectDependencies.Keys;
		List<XmlElement> list = new List<XmlElement>();
		foreach (string dependencyName in keys) {
			XmlElement xmlElement = packageElements.FirstOrDefault((XmlElement element) => dependencyName == element.GetAttribute("Name"));
			if (xmlElement != null) {
				list.Add(xmlElement);
			}
		}
		return list;
	}
	/// <summary>
	/// Holds the direct dependencies of a package and their transitive closure; both are
	/// dictionaries used as sets, with every value null.
	/// </summary>
	internal struct PackageDependencies {
		public IDictionary<string, object> DirectDependencies;

		public IDictionary<string, object> AllDependencies;
	}

	/// <summary>
	/// A reference type, so code that reads an entry from a map and changes its fields updates the
	/// stored analysis directly. RenamedTo is set only on Renamed entries and RenamedFrom only on
	/// Rename entries.
	/// </summary>
	private class MainTypeAnalysis {
		public XmlElement Element;

		public ModelUpdateAnalysisAction Action;

		public bool Allowed;

		public UsefulPair<string, string> RenamedTo;

		public UsefulPair<string, string> RenamedFrom;
	}

	/// <summary>
	/// One detected attribute move: the source and target ObjType keys, and the incoming Attribute
	/// element in the target type.
	/// </summary>
	internal struct AttributeMove {
		public MainTypeAnalysisKey Source;

		public MainTypeAnalysisKey Target;

		public XmlElement Element;
	}
}
