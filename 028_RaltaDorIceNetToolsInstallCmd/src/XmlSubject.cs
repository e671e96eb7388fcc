/*
 * Implements the "xml" subject: commands that read, test, change, extend and rewrite parts of an
 * XML file selected by an XPath expression. Every DoExecute first checks that the file exists and
 * loads it into an XmlDocument. It then selects the target with SelectSingleNode or SelectNodes
 * and does its work inside a try block whose catch prints the exception message and returns -1.
 * getattr prints an attribute or the element text, and exists returns 0 or 1 as a test result.
 * setattr, ensure and update change the document in memory and write it back to the same path, and
 * update takes the nodes it inserts from a second document built by GetSourceNodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    [Subject("xml", Description = "XML actions")]
    class XmlSubject
    {
        [Command("getattr", Description = "Returns the value of an attribute or element content.")]
        public class XmlGetAttributeCommand : InstallCommandBase<XmlGetAttributeCommand.CommandLineArguments>
        {
            public XmlGetAttributeCommand(string[] args)
                : base(args)
            {
            }

            /// <summary>
            /// Returns -1 for a missing file, an XPath that matches nothing, or any error; it
            /// returns 0 after printing the value.
            /// </summary>
            protected override int DoExecute()
            {
                if (!File.Exists(Arguments.Filepath))
                {
                    Console.WriteLine("Cannot find file " + Arguments.Filepath);
                    return -1;
                }

                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(Arguments.Filepath);

                    // The cast requires the first match to be an element, so an XPath that selects
                    // an attribute or text node throws InvalidCastException, which the catch below
                    // turns into an error message and -1.
                    XmlElement el = (XmlElement)doc.SelectSingleNode(Arguments.XPath);

                    if (el == null)
                    {
                        Console.WriteLine("Cannot find node " + Arguments.XPath);
                        return -1;
                    }

                    // Without --attribute the element's InnerText is printed, which concatenates
                    // the text of all its descendants. With --attribute, GetAttribute returns an
                    // empty string when the attribute is absent, so an empty line is printed
                    // instead of an error.
                    Console.WriteLine( String.IsNullOrEmpty( Arguments.AttributeName ) ? el.InnerText : el.GetAttribute(Arguments.AttributeName) );

                    return 0;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                    return -1;
                }
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "file", ShortName = "f", HelpText = "File path of the XML file to read.")]
                public string Filepath;

                [Argument( ArgumentType.Required, LongName = "xpath", ShortName = "x", HelpText = "XPath of the node to navigate to.")]
                public string XPath;

                [Argument( ArgumentType.AtMostOnce, LongName = "attribute", ShortName = "a", HelpText = "Name of the attribute. If empty, element content is returned.")]
                public string AttributeName;
            }
        }


        [Command("setattr", Description = "Changes the value of an attribute or element content.")]
        public class XmlSetAttributeCommand : InstallCommandBase<XmlSetAttributeCommand.CommandLineArguments>
        {
            public XmlSetAttributeCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                if (!File.Exists(Arguments.Filepath))
                {
                    Console.WriteLine("Cannot find file " + Arguments.Filepath);
                    return -1;
                }

                try
                {
                    // Resetting the attributes to Normal clears a read-only flag, so the save at
                    // the end can overwrite the file.
                    File.SetAttributes(Arguments.Filepath, FileAttributes.Normal);

                    XmlDocument doc = new XmlDocument();
                    doc.Load(Arguments.Filepath);

                    XmlElement el = (XmlElement)doc.SelectSingleNode(Arguments.XPath);

                    if (el == null)
                    {
                        Console.WriteLine("Cannot find node " + Arguments.XPath);
                        return -1;
                    }

                    // Without --attribute the element content is replaced: setting InnerText
                    // removes all child nodes and leaves a single text node. With --attribute,
                    // SetAttribute adds the attribute when it is missing or overwrites its value.
                    if( String.IsNullOrEmpty( Arguments.AttributeName ) )
                    {
                        el.InnerText = Arguments.AttributeValue;
                    }
                    else
                    {
                        el.SetAttribute(Arguments.AttributeName, Arguments.AttributeValue);
                    }

                    // The file is written back to the path it was read from only after the change
                    // succeeds; a missing node returns earlier and leaves the file's content
                    // untouched.
                    XmlUtils.SaveFormatted( Arguments.Filepath, doc );

                    return 0;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                    return -1;
                }
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "file", ShortName = "f", HelpText = "File path of the XML file to read.")]
                public string Filepath;

                [Argument(ArgumentType.Required, LongName = "xpath", ShortName = "x", HelpText = "XPath of the node to navigate to.")]
                public string XPath;

                [Argument(ArgumentType.AtMostOnce, LongName = "attribute", ShortName = "a", HelpText = "Name of the attribute. If empty, element content is changed.")]
                public string AttributeName;

                [Argument(ArgumentType.Required, LongName = "value", ShortName = "v", HelpText = "New value of the attribute or element.")]
                public string AttributeValue;
            }
        }


        [Command("exists", Description = "Checks whether an XPath exists. If exists, returns 0. If does not exist, returns 1.")]
        public class XmlExistsCommand : InstallCommandBase<XmlExistsCommand.CommandLineArguments>
        {
            public XmlExistsCommand(string[] args)
                : base(args)
            {
            }

            /// <summary>
            /// The exit codes give scripts a three-way result: 0 when the XPath matches an element,
            /// 1 when it matches nothing, and -1 for a missing file or an error such as an invalid
            /// XPath or a match that is not an element.
            /// </summary>
            protected override int DoExecute()
            {
                if (!File.Exists(Arguments.Filepath))
                {
                    Console.WriteLine("Cannot find file " + Arguments.Filepath);
                    return -1;
                }

                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(Arguments.Filepath);

                    XmlElement el = (XmlElement)doc.SelectSingleNode(Arguments.XPath);

                    if (el == null)
                    {
                        Console.WriteLine("Node [" + Arguments.XPath + "] does not exist.");
                        return 1;
                    }

                    Console.WriteLine("Node [" + Arguments.XPath + "] exists.");
                    return 0;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                    return -1;
                }
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument( ArgumentType.Required, LongName = "file", ShortName = "f", HelpText = "File path of the XML file to read")]
                public string Filepath;

                [Argument( ArgumentType.Required, LongName = "xpath", ShortName = "x", HelpText = "XPath of the node to navigate to")]
                public string XPath;
            }
        }

        [Command("ensure", Description = "Checks whether a given XPath contains a hierarchy of elements underneath it. If this hierarchy does not exist, it creates it.")]
        public class XmlEnsureCommand : InstallCommandBase<XmlEnsureCommand.CommandLineArguments>
        {
            public XmlEnsureCommand(string[] args)
                : base(args)
            {
            }

            /// <summary>
            /// Starts at the element selected by --xpath and walks the --node names in order. At
            /// each step it descends into an existing child of that name or appends a new one, so
            /// only the missing tail of the chain is added.
            /// </summary>
            protected override int DoExecute()
            {
                if (!File.Exists(Arguments.Filepath))
                {
                    Console.WriteLine("Cannot find file " + Arguments.Filepath);
                    return -1;
                }

                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(Arguments.Filepath);

                    XmlElement el = (XmlElement)doc.SelectSingleNode(Arguments.XPath);
                    if (el == null)
                    {
                        Console.WriteLine("Cannot find node " + Arguments.XPath);
                        return -1;
                    }

                    // save only when a new child has been created
                    bool bSave = false;
                    foreach (string nextNodeName in Arguments.Nodes)
                    {
                        XmlElement child;
                        // Once one level has been created, the names after it cannot match
                        // existing children, so every remaining level is created too. Example: for
                        // nodes a, b, c, where a exists but has no b child, b and c are appended
                        // beneath a and the file is saved.
                        if (TryGetChild(el, nextNodeName, out child))
                        {
                            el = child;
                        }
                        else
                        {
                            // CreateElement with only a name gives the new element an empty
                            // namespace URI, whatever namespace its parent is in.
                            XmlElement newEl = doc.CreateElement(nextNodeName);
                            el.AppendChild(newEl);
                            el = newEl;
                            bSave = true;
                        }
                    }

                    if (bSave)
                    {
                        // Uses plain doc.Save, unlike the formatted save in setattr and update; an
                        // unchanged document is not written at all.
                        doc.Save(Arguments.Filepath);
                    }

                    return 0;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                    return -1;
                }
            }

            /// <summary>
            /// Linear search that returns the first child element whose qualified Name, prefix
            /// included, equals name. The comparison is ordinal and case-sensitive and ignores
            /// namespace URIs.
            /// </summary>
            private bool TryGetChild(XmlElement element, string name, out XmlElement child)
            {
                foreach (XmlElement oChild in RaltaDor.IceNet.Sdk.Utils.XmlUtils.GetChildElements(element))
                {
                    if (oChild.Name == name)
                    {
                        child = oChild;
                        return true;
                    }
                }

                child = null;
                return false;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument( ArgumentType.Required, LongName = "file", ShortName = "f", HelpText = "File path of the XML file to read")]
                public string Filepath;

                [Argument(ArgumentType.Required, LongName = "xpath", ShortName = "x", HelpText = "XPath of the node to navigate to")]
                public string XPath;

                [Argument(ArgumentType.Multiple, LongName = "node", ShortName = "n", HelpText = "Linear hierarchy of nodes to ensure")]
                public string[] Nodes;
            }
        }

        [Command("update", Description = "Updates value of an element pointed by XPath.")]
        public class XmlUpdateCommand : InstallCommandBase<XmlUpdateCommand.CommandLineArguments>
        {
            /// <summary>
            /// Chooses what update does to each node matched by --xpath; only Insert and Replace
            /// read a source document.
            /// </summary>
            public enum ModeType
            {
                Delete,
                Clear,
                Insert,
                Replace
            }

            public XmlUpdateCommand(string[] args)
                : base(args)
            {
            }

            /// <summary>
            /// The document is saved once, after all matched nodes have been handled, so an
            /// exception thrown part way through leaves the file on disk unchanged.
            /// </summary>
            protected override int DoExecute()
            {
                if (!File.Exists(Arguments.Filepath))
                {
                    Console.WriteLine("Cannot find file " + Arguments.Filepath);
                    return -1;
                }

                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(Arguments.Filepath);

                    XmlNodeList nodeList = doc.SelectNodes(Arguments.XPath);
                    // Here no match is an error (-1), whereas exists reports the same case as 1.
                    if (nodeList == null || nodeList.Count == 0)
                    {
                        Console.WriteLine("Found no destination nodes.");
                        return -1;
                    }

                    foreach (XmlNode destNode in nodeList)
                    {
                        // The parent is needed by Delete and Replace, which remove destNode and
                        // insert copies next to it through this reference.
                        XmlNode destParent = destNode.ParentNode;
                        switch (Arguments.Mode)
                        {
                            case ModeType.Delete:
                                destParent.RemoveChild(destNode);
                                break;

                            case ModeType.Clear:
                                RemoveChildNodes(destNode);
                                break;

                            case ModeType.Insert:
                                // GetSourceNodes runs again for every destination node and reloads
                                // the source each time. ImportNode with deep set to true copies
                                // each source node into this document, so every destination gets
                                // its own full copy appended after its existing children.
                                foreach (XmlNode sourceNode in GetSourceNodes())
                                {
                                    destNode.AppendChild(doc.ImportNode(sourceNode, true));
                                }
                                break;

                            case ModeType.Replace:
                                foreach (XmlNode sourceNode in GetSourceNodes())
                                {
                                    // Each copy is inserted before destNode, so the copies keep
                                    // their source order in front of it, and removing destNode
                                    // afterwards leaves them in its place. Example: in
                                    // <p><a/><b/></p>, replacing b with source nodes x and y gives
                                    // <p><a/><x/><y/></p>.
                                    destParent.InsertBefore(doc.ImportNode(sourceNode, true), destNode);
                                }
                                destParent.RemoveChild(destNode);
                                break;

                            default:
                                throw new NotSupportedException(String.Format("Mode {0} is not supported.", Arguments.Mode));
                        }
                    }

                    XmlUtils.SaveFormatted(Arguments.Filepath, doc);

                    return 0;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                    return -1;
                }
            }

            /// <summary>
            /// Loads the source from --sourcefile when given, otherwise from the --source XML text.
            /// When both are empty, the ArgumentException is caught by DoExecute and reported with
            /// -1, and the target file is not saved.
            /// </summary>
            private List<XmlNode> GetSourceNodes()
            {
                XmlDocument doc = new XmlDocument();

                if (!string.IsNullOrEmpty(Arguments.SourceFilepath))
                {
                    doc.Load(Arguments.SourceFilepath);
                }
                else if (!string.IsNullOrEmpty(Arguments.Source))
                {
                    doc.LoadXml(Arguments.Source);
                }
                else
                {
                    throw new ArgumentException("Either source or sourcefile argument must not be empty.");
                }

                List<XmlNode> result = new List<XmlNode>();

                // Without --sourcexpath only the source root element is used. With it, every match
                // is taken, and the list may be empty: then Insert adds nothing and Replace simply
                // removes the destination.
                if (String.IsNullOrEmpty(Arguments.SourceXPath))
                {
                    result.Add(doc.DocumentElement);
                }
                else
                {
                    XmlNodeList nodeList = doc.SelectNodes(Arguments.SourceXPath);
                    foreach (XmlNode node in nodeList)
                    {
                        result.Add(node);
                    }
                }

                return result;
            }

            /// <summary>
            /// ChildNodes is a live list that shrinks as children are removed, so removing while
            /// iterating it would skip nodes; the children are copied into childList first.
            /// Attributes are not child nodes, so they stay on the element.
            /// </summary>
            private void RemoveChildNodes(XmlNode node)
            {
                List<XmlNode> childList = new List<XmlNode>();
                foreach (XmlNode node2 in node.ChildNodes)
                {
                    childList.Add(node2);
                }

                foreach (XmlNode childNode in childList)
                {
                    node.RemoveChild(childNode);
                }
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "file", ShortName = "f", HelpText = "File path of the XML file to read.")]
                public string Filepath;

                [Argument(ArgumentType.Required, LongName = "mode", ShortName = "m",  HelpText = "Delete (Deletes selected node), Clear (Deletes children of selected node), Insert (Inserts source as children of selected node), Replace (Replaces selected node with source).")]
                public ModeType Mode;

                [Argument(ArgumentType.Required, LongName = "xpath", ShortName = "x", HelpText = "XPath of the node to navigate to.")]
                public string XPath;

                /// <summary>
                /// Takes precedence over --source when both are given; Delete and Clear ignore both
                /// source arguments.
                /// </summary>
                [Argument( ArgumentType.AtMostOnce, LongName = "sourcefile", ShortName = "sf", HelpText = "Source file for Insert and Replace modes.")]
                public string SourceFilepath;
                
                [Argument( ArgumentType.AtMostOnce, LongName = "source", ShortName = "s", HelpText = "Source for Insert and Replace modes.")]
                public string Source;
                
                [Argument( ArgumentType.AtMostOnce, LongName = "sourcexpath", ShortName = "sx", HelpText = "Source XPath filter for Insert and Replace modes. Selects root node if empty.")]
                public string SourceXPath;
            }
        }
    }
}
