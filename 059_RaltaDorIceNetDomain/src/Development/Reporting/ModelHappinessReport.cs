/*
 * Runs a set of consistency checks over every package in a repository and collects the findings as
 * ReportItem entries, each with package name, severity, issue-type label and message. Execute
 * resets the shared _reportList and then, for each package, calls the private Check methods. Each
 * check appends its findings through ReportProblem and returns true if it reported anything. The
 * results are OR-ed together, so a package with no findings gets a single Info "Ok" entry instead.
 * ExecuteHtml renders the findings of a fresh instance as an HTML table and, for database
 * repositories, adds a table of instances of abstract object types.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Database.Query;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.Reporting;

public class ModelHappinessReport
{
    public ModelHappinessReport(IRepository pRepository)
    {
        _repository = pRepository;
    }

    public List<ReportItem> Execute()
    {
        // A new list is assigned on every run, so a list returned by an earlier call is not
        // changed by later runs.
        _reportList = [];

        foreach (var package in _repository.GetPackages())
        {
            var found = false;

            // The non-short-circuiting |= evaluates every check call even after one has found
            // something; writing found = found || Check(...) would skip the remaining checks and
            // their report entries.
            found |= CheckPackageDependencies(package);

            foreach (var attrType in package.GetAttrTypes())
            {
                found |= CheckForProblematicName("AttrType", attrType.Name, package.Name);
            }

            foreach (var objType in package.GetObjTypes())
            {
                found |= CheckForProblematicName("ObjType", objType.Name, package.Name);
            }

            foreach (var relType in package.GetRelTypes())
            {
                found |= CheckForProblematicName("RelType", relType.Name, package.Name);
            }

            // Rel types are iterated a second time, so in the report every name finding for the
            // package comes before any connection, bulk or ObjType finding.
            foreach (var relType in package.GetRelTypes())
            {
                found |= CheckRelTypeConnections(relType);
            }

            foreach (var attrType in package.GetAttrTypes())
            {
                found |= CheckAttrTypeBulkAttr(attrType);
            }

            foreach (var objType in package.GetObjTypes())
            {
                found |= CheckObjType(objType);
            }

            if (!found)
            {
                ReportProblem(
                    package.Name,
                    Severity.Info,
                    "Ok",
                    string.Format("No model issues found in Package [{0}].", package.Name));
            }
        }

        return _reportList;
    }

    // ------------------
    // Implementation...
    // ------------------

    internal IRepository _repository;
    /// <summary>
    /// Only Execute assigns this list; until then it is null and ReportProblem would throw.
    /// </summary>
    internal List<ReportItem> _reportList;

    /// <summary>
    /// Reports an Error for each package the package actually uses that is absent from
    /// GetAllDependencies, which PackageDependencyReport treats as including indirect declarations.
    /// </summary>
    private bool CheckPackageDependencies(IPackage package)
    {
        var found = false;

        var allDeps = ModelUtils.GetAllDependencies(package);
        var actualDeps = ModelUtils.GetActualDependencies(package, false);

        foreach (var dep in actualDeps)
        {
            if (!allDeps.Contains(dep))
            {
                // Core is exempt because it counts as implicitly declared, matching the
                // "Implicitly declared" label in PackageDependencyReport.
                if (dep.Name != "Core")
                {
                    ReportProblem(
                        package.Name,
                        Severity.Error,
                        "PackageDependency",
                        string.Format("Undeclared Package depencency [{0}] -> [{1}].", package.Name, dep.Name));

                    found = true;
                }
            }
        }

        return found;
    }

    /// <summary>
    /// The context is the package name. With package "Sales": "Sales.Order" passes the prefix
    /// checks, "Sales." gets an empty-part Error, "Sales.1Order" gets a leading-digit Warning, and
    /// "Orders.X" gets a prefix Warning with the local-part checks skipped. The schema-name check
    /// runs independently, so a single name can produce two entries.
    /// </summary>
    private bool CheckForProblematicName(string typeName, string name, string context)
    {
        var found = false;

        // Type name...

        if (!SchemaNameUtils.IsGoodName(name))
        {
            ReportProblem(
                context,
                Severity.Error,
                "SchemaName",
                string.Format("{0} name [{1}] is not a valid schema name.", typeName, name));

            found = true;
        }

        // Package prefix...

        if (!name.StartsWith(context + "."))
        {
            ReportProblem(
                context,
                Severity.Warning,
                "PackagePrefix",
                string.Format("{0} name [{1}] does not start with appropriate prefix [{2}.].", typeName, name, context));

            found = true;
        }
        else
        {
            // Type name (without package prefix)...

            var localName = name.Substring(context.Length + 1);

            // This branch is reached only when the name is exactly the prefix itself, for example
            // "Sales.".
            if (localName.Length == 0)
            {
                ReportProblem(
                    context,
                    Severity.Error,
                    "TypeNamePart",
                    string.Format("{0} name [{1}] has empty BO name part.", typeName, name));

                found = true;
            }
            else if ((!Regex.IsMatch(localName, @"^[0-9a-zA-Z_]*$")) || (localName[0] >= '0' && localName[0] <= '9'))
            {
                ReportProblem(
                    context,
                    Severity.Warning,
                    "TypeNamePart",
                    string.Format("{0} name [{1}] contains problematic characters in the BO name part.", typeName, name));

                found = true;
            }
        }

        return found;
    }

    /// <summary>
    /// Checks both directions separately, so a rel type with no connections at all produces two
    /// warnings. A direction can also report once for each connected type named "Core.Object".
    /// </summary>
    private bool CheckRelTypeConnections(IRelType relType)
    {
        var found = false;

        foreach (var dir in new[] { Direction.From, Direction.To })
        {
            if (relType.GetRelatedTypes(dir).Length == 0)
            {
                ReportProblem(
                    relType.Package.Name,
                    Severity.Warning,
                    "RelTypeUnconnected",
                    string.Format("Relationship type [{0}] has no connected object types in direction [{1}].", relType.Name, dir));

                found = true;
            }

            foreach (var connectedType in relType.GetRelatedTypes(dir))
            {
                if (connectedType.Name == "Core.Object")
                {
                    ReportProblem(
                        relType.Package.Name,
                        Severity.Error,
                        "RelTypeConnectedToCoreObject",
                        string.Format("Relationship type [{0}] is directly connected to 'Core.Object' in direction [{1}].", relType.Name, dir));

                    found = true;
                }
            }
        }

        return found;
    }

    /// <summary>
    /// Classifies each place the attribute type is used. Table storage is ignored. A plain
    /// attribute definition counts as bulk if its storage is Bulk or its owning ObjType is bulk,
    /// while a relationship attribute definition counts only by its storage type. A warning is
    /// raised only when both kinds of use occur.
    /// </summary>
    private bool CheckAttrTypeBulkAttr(IAttrType attrType)
    {
        var found = false;

        attrType.GetWhereUsedList(out var attrDefs, out var relAttrDefs);

        var usedAsBulkAttr = false;
        var usedAsNonBulkAttr = false;

        foreach (var attrDef in attrDefs)
        {
            if (attrDef.StorageType == AttrStorageType.Table)
            {
                // Not directly relevant here...
            }
            else if (attrDef.StorageType == AttrStorageType.Bulk || attrDef.ObjType.IsBulk)
            {
                // Claimed as bulk attr...
                usedAsBulkAttr = true;
            }
            else
            {
                // Non bulk attr...
                usedAsNonBulkAttr = true;
            }
        }

        foreach (var relAttrDef in relAttrDefs)
        {
            if (relAttrDef.StorageType == AttrStorageType.Table)
            {
                // Not directly relevant here...
            }
            else if (relAttrDef.StorageType == AttrStorageType.Bulk)
            {
                // Claimed as bulk attr...
                usedAsBulkAttr = true;
            }
            else
            {
                // Non bulk attr...
                usedAsNonBulkAttr = true;
            }
        }

        // Both flags must be true; the non-short-circuiting & gives the same result as && here
        // because both operands are plain locals.
        if (usedAsBulkAttr & usedAsNonBulkAttr)
        {
            ReportProblem(
                attrType.Package.Name,
                Severity.Warning,
                "AttrTypeBulk",
                string.Format("Attribute type [{0}] is used both as bulk and non-bulk attribute definition. This can cause problems when upgrading to later ice.NET versions.", attrType.Name));

            found = true;
        }

        return found;
    }

    /// <summary>
    /// Every attribute definition is tested against four rules independently, so one definition can
    /// add up to four warnings.
    /// </summary>
    private bool CheckObjType(IObjType objType)
    {
        var found = false;

        var attrDefs = objType.GetAttrDefs(true);

        foreach (var attrDef in attrDefs)
        {
            // Attr name...

            if ((!Regex.IsMatch(attrDef.Name, @"^[0-9a-zA-Z_]*$")) || (attrDef.Name[0] >= '0' && attrDef.Name[0] <= '9'))
            {
                ReportProblem(
                    objType.Package.Name,
                    Severity.Warning,
                    "AttributeName",
                    string.Format("Attribute name [{0}] of ObjType [{1}] contains problematic characters for BO properties.", attrDef.Name, objType.Name));

                found = true;
            }

            // Conflict with type name (specific to Object-Types)...

            if (objType.Name.EndsWith("." + attrDef.Name))
            {
                ReportProblem(
                    objType.Package.Name,
                    Severity.Warning,
                    "AttributeName",
                    string.Format("Attribute name [{0}] of ObjType [{1}] is the same as the local part of the ObjType name. This causes problems with the BO generator.", attrDef.Name, objType.Name));

                found = true;
            }

            // Duplicates...

            if (Array.FindIndex(attrDefs, a => a.Name == attrDef.Name && a.Id != attrDef.Id) >= 0)
            {
                ReportProblem(
                    objType.Package.Name,
                    Severity.Warning,
                    "DuplicateAttribute",
                    string.Format("Duplicate attribute name [{0}] of ObjType [{1}].", attrDef.Name, objType.Name));

                found = true;
            }

            // Conflict with predefined property names...

            if (string.Equals(attrDef.Name, "Id", StringComparison.InvariantCulture) ||
                string.Equals(attrDef.Name, "Name", StringComparison.InvariantCulture) ||
                string.Equals(attrDef.Name, "Description", StringComparison.InvariantCulture))
            {
                ReportProblem(
                    objType.Package.Name,
                    Severity.Warning,
                    "AttributeName",
                    string.Format("Attribute name [{0}] of ObjType [{1}] matches with a predefined property name. This causes problems with the BO generator.", attrDef.Name, objType.Name));

                found = true;
            }
        }

        return found;
    }

    /// <summary>
    /// Requires Execute to have initialised _reportList.
    /// </summary>
    private void ReportProblem(string packageName, Severity severity, string issueType, string message)
    {
        _reportList.Add(new ReportItem(packageName, severity, issueType, message));
    }

    /// <summary>
    /// Runs the checks on a separate instance bound to the same repository, so this instance's
    /// _reportList is left untouched; every cell is HTML-encoded.
    /// </summary>
    public string ExecuteHtml()
    {
        var sbResult = new StringBuilder();

        var items = new ModelHappinessReport(_repository).Execute();

        sbResult.AppendLine("<table class='ice_datatable' style='width:100%'>");
        sbResult.AppendLine("<tr>");
        sbResult.AppendLine("<th class='ice_datatable'>Package</th>");
        sbResult.AppendLine("<th class='ice_datatable'>Severity</th>");
        sbResult.AppendLine("<th class='ice_datatable'>Issue Type</th>");
        sbResult.AppendLine("<th class='ice_datatable'>Message</th>");
        sbResult.AppendLine("</tr>");

        foreach (var item in items)
        {
            sbResult.AppendLine("<tr>");
            sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(item.PackageName) + "</td>");
            sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(item.Severity.ToString()) + "</td>");
            sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(item.IssueType) + "</td>");
            sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(item.Message) + "</td>");
            sbResult.AppendLine("</tr>");
        }

        sbResult.AppendLine("</table>");

        // The abstract-instances section is added only when the repository can execute database
        // queries.
        if (_repository is IDatabaseRepository)
        {
            sbResult.AppendLine("<br />");
            sbResult.AppendLine("<hr class='ContentSeparator' />");
            sbResult.AppendLine("<br />");
            sbResult.AppendLine("Instances of abstract Object Types (up to 250 Objects displayed):");
            sbResult.AppendLine("<br />");
            sbResult.AppendLine("<br />");

            var qs = new InstancesOfAbstractTypesQuerySpecification();
            qs.SpecificSupertype = false;
            // Limits the query to 250 rows, the same count stated in the heading above.
            qs.MaxResults = 250;
            // The cast assumes the query result is a DbTable; any other result type throws
            // InvalidCastException.
            DbTable dbTable = (DbTable)((IDatabaseRepository)_repository).ExecuteQuery(qs, qs.GetParameters());

            sbResult.AppendLine("<table class='ice_datatable' style='width:100%'>");
            sbResult.AppendLine("<tr>");

            sbResult.AppendLine("<th class='ice_datatable'>Object ID</th>");
            sbResult.AppendLine("<th class='ice_datatable'>Object Name</th>");
            sbResult.AppendLine("<th class='ice_datatable'>Object Type ID</th>");
            sbResult.AppendLine("<th class='ice_datatable'>Object Type Name</th>");
            sbResult.AppendLine("<th class='ice_datatable'>Object Type Display Name</th>");

            sbResult.AppendLine("</tr>");

            // Columns are read by position, so 0 to 4 must stay in the same order as the five
            // header cells above.
            foreach (DbTableRow row in dbTable.Rows)
            {
                sbResult.AppendLine("<tr>");
                sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(row[0].ToString()) + "</td>");
                sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(row[1].ToString()) + "</td>");
                sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(row[2].ToString()) + "</td>");
                sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(row[3].ToString()) + "</td>");
                sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(row[4].ToString()) + "</td>");
                sbResult.AppendLine("</tr>");
            }

            if (dbTable.Rows.Count == 0)
            {
                // When the query returns no rows, a single placeholder cell spans the five
                // columns.
                sbResult.AppendLine("<td colspan='5' class='ice_datatable'>No items found</td>");
            }

            sbResult.AppendLine("</table>");
        }

        return sbResult.ToString();
    }

    /// <summary>
    /// Plain data holder with public fields, filled only through the constructor by ReportProblem.
    /// </summary>
    public class ReportItem
    {
        public string PackageName;
        public Severity Severity;
        public string IssueType;
        public string Message;

        public ReportItem(string packageName, Severity severity, string issueType, string message)
        {
            PackageName = packageName;
            Severity = severity;
            IssueType = issueType;
            Message = message;
        }
    }

    /// <summary>
    /// Values rise with seriousness, from Info 0 to Error 2.
    /// </summary>
    public enum Severity
    {
        Info = 0,
        Warning = 1,
        Error = 2
    }
}
