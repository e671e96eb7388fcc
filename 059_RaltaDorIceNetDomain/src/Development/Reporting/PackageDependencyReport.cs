/*
 * Builds an HTML table that compares, for each package sorted by name, the dependencies it
 * declares with the ones it actually uses, then appends a plain-text dependency report from
 * PackageDependencyComparer. Each package's dependencies fall into three groups: declared and
 * used, declared but unused, and used but not declared directly. The last group is further
 * labelled as indirectly declared, implicit for Core, or missing. The package name cell uses
 * rowspan to cover all rows of its package.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.Reporting;

public class PackageDependencyReport
{
    public PackageDependencyReport(IRepository pRepository)
    {
        _repository = pRepository;
    }

    public string ExecuteHtml()
    {
        var sbResult = new StringBuilder();

        sbResult.AppendLine("<table class='ice_datatable' style='width:100%'>");
        sbResult.AppendLine("<tr>");
        sbResult.AppendLine("<th class='ice_datatable'>Package</th>");
        sbResult.AppendLine("<th class='ice_datatable'>Declared Dependency</th>");
        sbResult.AppendLine("<th class='ice_datatable'>Actual Dependency</th>");
        sbResult.AppendLine("<th class='ice_datatable'>Status</th>");
        sbResult.AppendLine("</tr>");

        var packages = _repository.GetPackages();
        // Sorts the returned array in place, using string CompareTo.
        Array.Sort(packages, (p1,p2)=> p1.Name.CompareTo(p2.Name));

        foreach (var package in packages)
        {
            var packageDependencies = package.GetDependencies();
            var allDependencies = ModelUtils.GetAllDependencies(package);
            var actualDependencies = ModelUtils.GetActualDependencies(package, false);

            // The dictionaries serve as sets with null values; a package met twice is recorded
            // only once per group.
            var correctlyDeclared = new Dictionary<IPackage, object>();
            var unnecessaryDeclarations = new Dictionary<IPackage, object>();
            var missingDeclarations = new Dictionary<IPackage, object>();

            foreach (var dependency in packageDependencies)
            {
                if (actualDependencies.Contains(dependency))
                {
                    correctlyDeclared[dependency] = null;
                }
                else
                {
                    unnecessaryDeclarations[dependency] = null;
                }
            }

            foreach (var dependency in actualDependencies)
            {
                // Direct declarations, not GetAllDependencies, decide what counts as missing here;
                // indirect coverage is resolved later for the status label.
                if (Array.IndexOf(packageDependencies, dependency) < 0)
                {
                    missingDeclarations[dependency] = null;
                }
            }

            // This total is also the rowspan value, so the package cell covers exactly the rows
            // emitted by the three loops below.
            if (correctlyDeclared.Count + unnecessaryDeclarations.Count + missingDeclarations.Count > 0)
            {
                bool isFirstRow = true;

                foreach (var p in correctlyDeclared.Keys)
                {
                    sbResult.AppendLine("<tr>");

                    // Only the first row of a package emits the name cell; later rows have three
                    // cells and rely on the rowspan.
                    if (isFirstRow)
                    {
                        sbResult.AppendLine("<td class='ice_datatable' rowspan='" + (correctlyDeclared.Count + unnecessaryDeclarations.Count + missingDeclarations.Count).ToString() + "' valign='top'>" + WebUtility.HtmlEncode(package.Name) + "</td>");
                    }
                    
                    sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(p.Name) + "</td>");
                    sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(p.Name) + "</td>");
                    sbResult.AppendLine("<td class='ice_datatable'><span style='color:darkgreen'>Correctly declared</span></td>");
                    
                    sbResult.AppendLine("</tr>");

                    isFirstRow = false;
                }

                foreach (var p in unnecessaryDeclarations.Keys)
                {
                    sbResult.AppendLine("<tr>");

                    if (isFirstRow)
                    {
                        sbResult.AppendLine("<td class='ice_datatable' rowspan='" + (correctlyDeclared.Count + unnecessaryDeclarations.Count + missingDeclarations.Count).ToString() + "' valign='top'>" + WebUtility.HtmlEncode(package.Name) + "</td>");
                    }

                    sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(p.Name) + "</td>");
                    sbResult.AppendLine("<td class='ice_datatable'>-</td>");
                    sbResult.AppendLine("<td class='ice_datatable'><span style='color:darkorange'>Unnecessary Declaration</span></td>");

                    sbResult.AppendLine("</tr>");

                    isFirstRow = false;
                }

                foreach (var p in missingDeclarations.Keys)
                {
                    sbResult.AppendLine("<tr>");

                    if (isFirstRow)
                    {
                        sbResult.AppendLine("<td class='ice_datatable' rowspan='" + (correctlyDeclared.Count + unnecessaryDeclarations.Count + missingDeclarations.Count).ToString() + "' valign='top'>" + WebUtility.HtmlEncode(package.Name) + "</td>");
                    }

                    sbResult.AppendLine("<td class='ice_datatable'>-</td>");
                    sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(p.Name) + "</td>");

                    // The checks run in order: a used package found through GetAllDependencies is
                    // labelled indirectly declared even if it is Core, then Core is labelled
                    // implicitly declared, and anything else is marked missing.
                    if (allDependencies.Contains(p))
                    {
                        sbResult.AppendLine("<td class='ice_datatable'><span style='color:darkgreen'>Indirectly declared</span></td>");
                    }
                    else if (p.Name == "Core")
                    {
                        sbResult.AppendLine("<td class='ice_datatable'><span style='color:darkgreen'>Implicitly declared</span></td>");
                    }
                    else
                    {
                        sbResult.AppendLine("<td class='ice_datatable'><span style='color:red'>Missing Declaration</span></td>");
                    }

                    sbResult.AppendLine("</tr>");

                    isFirstRow = false;
                }
            }
            else
            {
                // A package with no declared and no actual dependencies still gets one row of
                // dashes.
                sbResult.AppendLine("<tr>");
                sbResult.AppendLine("<td class='ice_datatable'>" + WebUtility.HtmlEncode(package.Name) + "</td>");
                sbResult.AppendLine("<td class='ice_datatable'>-</td>");
                sbResult.AppendLine("<td class='ice_datatable'>-</td>");
                sbResult.AppendLine("<td class='ice_datatable'>-</td>");
                sbResult.AppendLine("</tr>");
            }
        }

        sbResult.AppendLine("</table>");

        var sb = new StringBuilder();
        // The comparer writes into sb through this StringWriter, which is disposed once
        // ReportDependencies returns.
        using (System.IO.TextWriter tw = new System.IO.StringWriter(sb))
        {
            new PackageDependencyComparer(_repository.GetPackages()).ReportDependencies(tw);
        }

        sbResult.AppendLine("<br /><span class='pdtSectionHeadline'>Package Dependencies:</span><br />");
        // Replacing spaces with &nbsp; and newlines with <br /> keeps the column layout and line
        // breaks of the plain-text report inside HTML.
        sbResult.AppendLine(sb.ToString().Replace(" ", "&nbsp;").Replace("\n", "<br />"));

        return sbResult.ToString();
    }

    internal IRepository _repository;
}
