/*
 * Concatenates the outer XML of every Package child element found under each supplied root element
 * into one string, after two comment header lines; each package block is preceded by three
 * newlines.
 */
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.ModelUpdate;

public class ModelUpdateStepGenerator
{

    public ModelUpdateStepGenerator(IRepository pRepository)
    {
        _repository = pRepository;
    }

    public string GeneratePackageStep(ICollection<XmlElement> cnModelRootElements)
    {
        var result = string.Empty;
        result += "\n// Generated code...";
        result += "\n// Copyright (c) RaltaDor AG. All rights reserved.";

        foreach(var rootElement in cnModelRootElements)
        {
            // The relative XPath "Package" matches only direct children of the root element, not
            // deeper descendants; an empty collection yields just the header lines.
            foreach(XmlElement packageElement in rootElement.SelectNodes("Package"))
            {
                result += "\n\n\n" + packageElement.OuterXml;
            }
        }

        return result;
    }

    // ------------------
    // Implementation...
    // ------------------

    private IRepository _repository;
}
