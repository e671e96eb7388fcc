/*
 * Two forward-only readers turn an XML export into typed info objects. XmlAdminReader walks an
 * Administration element and yields users, groups, roles, teams and profiles. XmlDataReader walks
 * a Data element and yields folders, objects and relationships, either in full through
 * GetEnumerator or as attributes only through ReadDataItems. Every enumerator is an iterator that
 * advances the XmlReader passed to the constructor as the caller pulls items, so that reader must
 * sit on the root tag when enumeration starts and nothing else may move it meanwhile. Each item's
 * children are read by noting the item's depth and reading until the depth falls back to it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CC = System.Globalization.CultureInfo;
using RaltaDor.IceNet.Core.Xml;

public class XmlAdminReader : IXmlAdminReader
    {
    /// <summary>
    /// The shared cursor: the enumerator moves it forward, and LineNumber and LinePosition report
    /// wherever it currently is.
    /// </summary>
    internal XmlReader pXml;

    public XmlAdminReader(XmlReader pXml)
        { this.pXml = pXml; }

    /// <summary>
    /// Because this is an iterator, the Administration check below runs on the first MoveNext, not
    /// when GetEnumerator is called.
    /// </summary>
    public IEnumerator<AdminItemInfo> GetEnumerator()
        {
        if (!pXml.IsStartElement("Administration"))
            { ExceptionHelper.ThrowXmlError1400(null, "XML Reader: Must be positioned on [Administration] tag"); }

        // The loop below ends once a Read lands at or above this depth, which is on the
        // Administration end tag or past it.
        int nSubtreeDepth = pXml.Depth;
        // The item tags are tested before any Read so that an item the previous inner loop already
        // stopped on is not skipped. && binds tighter than ||, so Read runs only when no item tag
        // matches. Example: for two empty User elements, the inner loop's Read after the first
        // lands on the second User at the same depth; the next pass matches "User" here without
        // reading and so yields it.
        while (pXml.IsStartElement("User") || pXml.IsStartElement("Group") ||
               pXml.IsStartElement("Role") || pXml.IsStartElement("Team") ||
               pXml.IsStartElement("Profile") ||
               pXml.Read() && pXml.Depth > nSubtreeDepth)
            {
            if (pXml.IsStartElement("User"))
                {
                var ui = new UserInfo();
                ui.Name = pXml["Name"];
                // A Description child element, if present, replaces this attribute value.
                ui.Description = pXml["Description"];
                // Missing ExternalId, PasswordHash and PasswordSalt become empty strings, while a
                // missing Name or Description stays null, because the reader's indexer returns
                // null for an absent attribute.
                ui.ExternalId = pXml["ExternalId"] ?? "";
                ui.PasswordHash = pXml["PasswordHash"] ?? "";
                ui.PasswordSalt = pXml["PasswordSalt"] ?? "";
                // Only "true" in any letter case marks the user inactive; an absent attribute or
                // any other value leaves it active.
                ui.IsInactive = string.Equals(pXml.GetAttribute("Inactive"), "true", StringComparison.OrdinalIgnoreCase);

                int nUserDepth = pXml.Depth;
                // This stops on the User end tag. For an empty User element it stops on the next
                // node at the same depth, which the outer condition then re-examines.
                while (pXml.Read() && pXml.Depth > nUserDepth)
                    {
                    if (pXml.IsStartElement("Description"))
                        { ui.Description = pXml.ReadString(); }
                    else if (pXml.IsStartElement("Attributes"))
                        { ui.Attributes = ReadAttributes(pXml.ReadSubtree()); }
                    else if (pXml.IsStartElement("TableAttributes"))
                        { ui.TableAttributes = ReadTableAttributes(pXml.ReadSubtree()); }
                    else if (pXml.IsStartElement("Permission"))
                        {
                        // The list is created only on the first Permission, so an item with no
                        // permissions keeps a null list rather than an empty one.
                        ui.Permissions = ui.Permissions ?? new List<PermissionInfo>();
                        // Score is parsed with the invariant culture; int.Parse throws if the
                        // Score attribute is missing (null) or not an integer.
                        ui.Permissions.Add(new PermissionInfo { PartyName = pXml["Party"], Score = int.Parse(pXml["Score"], CC.InvariantCulture)});
                        }
                    else if (pXml.IsStartElement("Qualification"))
                        {
                        ui.Qualifications = ui.Qualifications ?? new List<QualificationInfo>();
                        ui.Qualifications.Add(new QualificationInfo { PartyName = pXml["Party"], QualificationName = pXml["Qualification"]});
                        }
                    }

                yield return ui;
                // The continue re-tests the outer condition so that a sibling the inner loop
                // already stopped on is handled without another Read.
                continue;
                }

            if (pXml.IsStartElement("Group") || pXml.IsStartElement("Role") || pXml.IsStartElement("Team"))
                {
                // Role elements become RoleInfo; both Group and Team become GroupInfo. The cast
                // gives the conditional one common type.
                var ti = pXml.IsStartElement("Role") ? (TeamInfo)new RoleInfo() : new GroupInfo();
                ti.Name = pXml["Name"];
                ti.Description = pXml["Description"];
                ti.ExternalId = pXml["ExternalId"] ?? "";
                ti.IsInactive = string.Equals(pXml.GetAttribute("Inactive"), "true", StringComparison.OrdinalIgnoreCase);

                int nTeamDepth = pXml.Depth;
                while (pXml.Read() && pXml.Depth > nTeamDepth)
                    {
                    if (pXml.IsStartElement("Description"))
                        { ti.Description = pXml.ReadString(); }
                    else if (pXml.IsStartElement("Member"))
                        {
                        var sMember = pXml["Name"];
                        // A Member element without a Name attribute adds null to the list.
                        ti.MemberNames.Add(sMember);
                        }
                    else if (pXml.IsStartElement("Attributes"))
                        { ti.Attributes = ReadAttributes(pXml.ReadSubtree()); }
                    else if (pXml.IsStartElement("TableAttributes"))
                        { ti.TableAttributes = ReadTableAttributes(pXml.ReadSubtree()); }
                    else if (pXml.IsStartElement("Permission"))
                        {
                        ti.Permissions = ti.Permissions ?? new List<PermissionInfo>();
                        ti.Permissions.Add(new PermissionInfo { PartyName = pXml["Party"], Score = int.Parse(pXml["Score"], CC.InvariantCulture)});
                        }
                    else if (pXml.IsStartElement("Qualification"))
                        {
                        ti.Qualifications = ti.Qualifications ?? new List<QualificationInfo>();
                        ti.Qualifications.Add(new QualificationInfo { PartyName = pXml["Party"], QualificationName = pXml["Qualification"]});
                        }
                    }

                yield return ti;
                continue;
                }

            // Profiles carry no ExternalId, Inactive flag or attributes; only Description,
            // Permission and Qualification children are read.
            if (pXml.IsStartElement("Profile"))
                {
                var pi = new ProfileInfo();
                pi.Name = pXml["Name"];
                pi.Description = pXml["Description"];

                int nProfileDepth = pXml.Depth;
                while (pXml.Read() && pXml.Depth > nProfileDepth)
                    {
                    if (pXml.IsStartElement("Description"))
                        { pi.Description = pXml.ReadString(); }
                    else if (pXml.IsStartElement("Permission"))
                        {
                        pi.Permissions = pi.Permissions ?? new List<PermissionInfo>();
                        pi.Permissions.Add(new PermissionInfo { PartyName = pXml["Party"], Score = int.Parse(pXml["Score"], CC.InvariantCulture)});
                        }
                    else if (pXml.IsStartElement("Qualification"))
                        {
                        pi.Qualifications = pi.Qualifications ?? new List<QualificationInfo>();
                        pi.Qualifications.Add(new QualificationInfo { PartyName = pXml["Party"], QualificationName = pXml["Qualification"]});
                        }
                    }

                yield return pi;
                continue;
                }
            }
        }

    /// <summary>
    /// Collects every Attribute element anywhere in the given subtree, taking its text as the value
    /// and always marking it assigned. When there are none it returns an empty list, never null.
    /// The parameter hides the field, so only the sub-reader is used here.
    /// </summary>
    private List<AttributeInfo> ReadAttributes(XmlReader pXml)
        {
        var attrs = new List<AttributeInfo>();
        while (pXml.Read())
            {
            if (pXml.IsStartElement("Attribute"))
                {
                var attr = new AttributeInfo();
                attr.DeclaringTypeName = pXml["DeclaringType"];
                attr.AttrDefName = pXml["AttrDefName"];
                attr.IsValueAssigned = true;
                attr.Value = pXml.ReadString();
                attrs.Add(attr);
                }
            }
        return attrs;
        }

    /// <summary>
    /// Column elements define the table's schema, and the Attribute elements inside each Row are
    /// matched to those columns by position. Example: with columns (T, A) and (T, B), a row holding
    /// two Attributes gives an array of two whose names are A and B. A third Attribute throws "Too
    /// many", and a single one throws "Too few". Columns must come before the rows that use them: a
    /// row read before any Column has zero columns and throws on its first Attribute.
    /// </summary>
    private List<AttributeInfo[]> ReadTableAttributes(XmlReader pXml)
        {
        var table = new List<AttributeInfo[]>();
        var columns = new List<Tuple<string, string>>();
        while (pXml.Read())
            {
            if (pXml.IsStartElement("Column"))
                {
                var sDeclaringTypeName = pXml["DeclaringType"];
                var sName = pXml["AttrDefName"];
                columns.Add(Tuple.Create(sDeclaringTypeName, sName));
                }
            else if (pXml.IsStartElement("Row"))
                {
                var subXml = pXml.ReadSubtree();
                var attrs = new List<AttributeInfo>();
                while (subXml.Read())
                    {
                    if (subXml.IsStartElement("Attribute"))
                        {
                        // Checking before indexing keeps columns[attrs.Count] in range.
                        if (attrs.Count >= columns.Count)
                            { ExceptionHelper.ThrowXmlError1400(null, "Too many attributes in a row."); }
                        var attr = new AttributeInfo();
                        attr.DeclaringTypeName = columns[attrs.Count].Item1;
                        attr.AttrDefName = columns[attrs.Count].Item2;
                        // Only the exact string "false" marks a cell unassigned; an absent
                        // attribute or "False" counts as assigned.
                        attr.IsValueAssigned = subXml.GetAttribute("IsAssigned") != "false";
                        attr.Value = subXml.ReadString();
                        attrs.Add(attr);
                        }
                    }
                // With zero columns, an empty Row passes and adds an empty array.
                if (attrs.Count < columns.Count)
                    { ExceptionHelper.ThrowXmlError1400(null, "Too few attributes in a row."); }
                table.Add(attrs.ToArray());
                }
            }
        return table;
        }

    /// <summary>
    /// The cast requires the reader to implement IXmlLineInfo; otherwise InvalidCastException is
    /// thrown.
    /// </summary>
    public int LineNumber
        { get { return ((IXmlLineInfo)pXml).LineNumber; } }

    public int LinePosition
        { get { return ((IXmlLineInfo)pXml).LinePosition; } }
    }

/// <summary>
/// Same pattern as XmlAdminReader, applied to the Data element.
/// </summary>
public class XmlDataReader : IXmlDataReader
    {
    internal XmlReader pXml;

    public XmlDataReader(XmlReader pXml)
        { this.pXml = pXml; }

    /// <summary>
    /// As in the admin reader, the Data check runs lazily on the first MoveNext.
    /// </summary>
    public IEnumerator<DataItemInfo> GetEnumerator()
        {
        if (!pXml.IsStartElement("Data"))
            { ExceptionHelper.ThrowXmlError1400(null, "XML Reader: Must be positioned on [Data] tag"); }

        int nSubtreeDepth = pXml.Depth;
        // Item tags are tested before Read so that an item reached by the previous inner loop is
        // not skipped; Read runs only when none match.
        while (pXml.IsStartElement("Folder") || pXml.IsStartElement("Object") ||
               pXml.IsStartElement("Relationship") ||
               pXml.Read() && pXml.Depth > nSubtreeDepth)
            {
            if (pXml.IsStartElement("Folder"))
                {
                var fi = new FolderInfo();
                fi.Id = pXml["Id"];
                fi.Name = pXml["Name"];
                fi.Description = pXml["Description"];
                fi.ParentId = pXml["ParentId"];

                int nFolderDepth = pXml.Depth;
                while (pXml.Read() && pXml.Depth > nFolderDepth)
                    {
                    if (pXml.IsStartElement("Description"))
                        { fi.Description = pXml.ReadString(); }
                    else if (pXml.IsStartElement("Key"))
                        {
                        // Each Key child adds its text; the list stays null when there are no
                        // keys.
                        fi.Keys = fi.Keys ?? new List<string>();
                        fi.Keys.Add(pXml.ReadString());
                        }
                    else if (pXml.IsStartElement("Permission"))
                        {
                        fi.Permissions = fi.Permissions ?? new List<PermissionInfo>();
                        fi.Permissions.Add(new PermissionInfo { PartyName = pXml["Party"], Score = int.Parse(pXml["Score"], CC.InvariantCulture)});
                        }
                    else if (pXml.IsStartElement("Qualification"))
                        {
                        fi.Qualifications = fi.Qualifications ?? new List<QualificationInfo>();
                        fi.Qualifications.Add(new QualificationInfo { PartyName = pXml["Party"], QualificationName = pXml["Qualification"]});
                        }
                    }

                yield return fi;
                continue;
                }

            if (pXml.IsStartElement("Object"))
                {
                var oi = new ObjectInfo();
                oi.Id = pXml["Id"];
                oi.Name = pXml["Name"];
                oi.Description = pXml["Description"];
                oi.TypeName = pXml["Type"];
                oi.FolderId = pXml["FolderId"];

                int nObjDepth = pXml.Depth;
                while (pXml.Read() && pXml.Depth > nObjDepth)
                    {
                    if (pXml.IsStartElement("Description"))
                        { oi.Description = pXml.ReadString(); }
                    else if (pXml.IsStartElement("Key"))
                        {
                        oi.Keys = oi.Keys ?? new List<string>();
                        oi.Keys.Add(pXml.ReadString());
                        }
                    else if (pXml.IsStartElement("Attribute"))
                        {
                        // Inline Attribute elements are always marked assigned, unlike table
                        // cells, which honour IsAssigned.
                        oi.Attributes = oi.Attributes ?? new List<AttributeInfo>();
                        var attr = new AttributeInfo();
                        attr.DeclaringTypeName = pXml["DeclaringType"];
                        attr.AttrDefName = pXml["AttrDefName"];
                        attr.IsValueAssigned = true;
                        attr.Value = pXml.ReadString();
                        oi.Attributes.Add(attr);
                        }
                    else if (pXml.IsStartElement("TableAttributes"))
                        {
                        // This repeats ReadTableAttributes inline, with the same column matching
                        // and the same row count checks.
                        var attrXml = pXml.ReadSubtree();
                        // The list is replaced on each TableAttributes element, so only the last
                        // one read is kept.
                        oi.TableAttributes = new List<AttributeInfo[]>();
                        var columns = new List<Tuple<string, string>>();
                        while (attrXml.Read())
                            {
                            if (attrXml.IsStartElement("Column"))
                                {
                                var sDeclaringTypeName = attrXml["DeclaringType"];
                                var sName = attrXml["AttrDefName"];
                                columns.Add(Tuple.Create(sDeclaringTypeName, sName));
                                }
                            else if (attrXml.IsStartElement("Row"))
                                {
                                var subXml = attrXml.ReadSubtree();
                                var attrs = new List<AttributeInfo>();
                                while (subXml.Read())
                                    {
                                    if (subXml.IsStartElement("Attribute"))
                                        {
                                        if (attrs.Count >= columns.Count)
                                            { ExceptionHelper.ThrowXmlError1400(null, "Too many attributes in a row."); }
                                        var attr = new AttributeInfo();
                                        attr.DeclaringTypeName = columns[attrs.Count].Item1;
                                        attr.AttrDefName = columns[attrs.Count].Item2;
                                        attr.IsValueAssigned = subXml.GetAttribute("IsAssigned") != "false";
                                        attr.Value = subXml.ReadString();
                                        attrs.Add(attr);
                                        }
                                    }
                                if (attrs.Count < columns.Count)
                                    { ExceptionHelper.ThrowXmlError1400(null, "Too few attributes in a row."); }
                                oi.TableAttributes.Add(attrs.ToArray());
                                }
                            }
                        }
                    else if (pXml.IsStartElement("ContentVersion"))
                        {
                        oi.FileContent = oi.FileContent ?? new List<FileContentInfo>();
                        var fci = new FileContentInfo();
                        fci.Version = pXml["Version"];
                        fci.Description = pXml["Description"];
                        fci.FileName = pXml["FileName"];
                        fci.ContentUuid = pXml["FileUuid"];
                        fci.VaultName = pXml["VaultName"];

                        int nContentDepth = pXml.Depth;
                        // For an empty ContentVersion there is no end tag, and a Read would land
                        // on the next sibling. The object loop's own Read would then step past
                        // that sibling, so the inner loop is skipped entirely for empty elements.
                        bool bContentEmpty = pXml.IsEmptyElement;
                        while (!bContentEmpty && pXml.Read() && pXml.Depth > nContentDepth)
                            {
                            if (pXml.IsStartElement("Description"))
                                { fci.Description = pXml.ReadString(); }
                            else if (pXml.IsStartElement("Content"))
                                {
                                string sBase64 = pXml.ReadString();
                                // Convert.FromBase64String throws FormatException on text that is
                                // not valid Base64.
                                fci.Content = Convert.FromBase64String(sBase64);
                                }
                            }
                        oi.FileContent.Add(fci);
                        }
                    else if (pXml.IsStartElement("Permission"))
                        {
                        oi.Permissions = oi.Permissions ?? new List<PermissionInfo>();
                        oi.Permissions.Add(new PermissionInfo { PartyName = pXml["Party"], Score = int.Parse(pXml["Score"], CC.InvariantCulture)});
                        }
                    else if (pXml.IsStartElement("Qualification"))
                        {
                        oi.Qualifications = oi.Qualifications ?? new List<QualificationInfo>();
                        oi.Qualifications.Add(new QualificationInfo { PartyName = pXml["Party"], QualificationName = pXml["Qualification"]});
                        }
                    else if (pXml.IsStartElement("AuditTrail"))
                        {
                        var sBase64 = pXml.ReadString();
                        // The audit trail is stored as raw decoded bytes, and invalid Base64
                        // throws here as well.
                        oi.AuditTrailContent = Convert.FromBase64String(sBase64);
                        }
                    }

                yield return oi;
                continue;
                }

            if (pXml.IsStartElement("Relationship"))
                {
                var ri = new RelationshipInfo();
                ri.Id = pXml["Id"];
                ri.Description = pXml["Description"];
                ri.TypeName = pXml["Type"];

                int nRelDepth = pXml.Depth;
                while (pXml.Read() && pXml.Depth > nRelDepth)
                    {
                    if (pXml.IsStartElement("Description"))
                        { ri.Description = pXml.ReadString(); }
                    else if (pXml.IsStartElement("ObjectFrom"))
                        {
                        ri.ObjectFromId = pXml["ObjRef"];
                        string sPos = pXml["Position"];
                        // Positions are optional; when the attribute is absent or empty, the
                        // property keeps its default value.
                        if (!string.IsNullOrEmpty(sPos))
                            { ri.ObjectFromPosition = int.Parse(sPos, CC.InvariantCulture); }
                        }
                    else if (pXml.IsStartElement("ObjectTo"))
                        {
                        ri.ObjectToId = pXml["ObjRef"];
                        string sPos = pXml["Position"];
                        if (!string.IsNullOrEmpty(sPos))
                            { ri.ObjectToPosition = int.Parse(sPos, CC.InvariantCulture); }
                        }
                    else if (pXml.IsStartElement("Attribute"))
                        {
                        ri.Attributes = ri.Attributes ?? new List<AttributeInfo>();
                        var attr = new AttributeInfo();
                        // Relationship attributes take the relationship's type as their declaring
                        // type, not a DeclaringType attribute.
                        attr.DeclaringTypeName = ri.TypeName;
                        attr.AttrDefName = pXml["AttrDefName"];
                        attr.IsValueAssigned = true;
                        attr.Value = pXml.ReadString();
                        ri.Attributes.Add(attr);
                        }
                    }

                yield return ri;
                continue;
                }
            }
        }

    /// <summary>
    /// A lighter pass that expects the sections in the order Folders (optional), Objects,
    /// Relationships. It yields only each item's own attributes, because ReadToNextSibling skips
    /// over children such as keys, contents and permissions.
    /// </summary>
    public IEnumerator<DataItemInfo> ReadDataItems()
        {
        // Called for its MoveToContent effect only; the result is ignored.
        pXml.IsStartElement("Data");

        pXml.Read();
        // Steps into Data and moves on until a start or end element is reached.
        while (!pXml.IsStartElement() && pXml.NodeType != XmlNodeType.EndElement && pXml.Read()) { }   // Skip additional stuff
        // Only Folders is checked by name; the Objects and Relationships sections are assumed to
        // follow in that place.
        if (pXml.LocalName == "Folders")
            {
            if (pXml.IsEmptyElement)
                { pXml.Read(); }
            else if (pXml.ReadToDescendant("Folder"))
                {
                do
                    {
                    var fi = new FolderInfo();
                    fi.Id = pXml["Id"];
                    fi.Name = pXml["Name"];
                    fi.Description = pXml["Description"];
                    fi.ParentId = pXml["ParentId"];
                    yield return fi;
                    }
                while (pXml.ReadToNextSibling("Folder"));
                pXml.Read();
                }
            else
                { pXml.Read(); }
            }

        // Again called only to move to content; the element is taken to be Objects without
        // checking.
        pXml.IsStartElement("Objects");
        if (pXml.IsEmptyElement)
            { pXml.Read(); }
        else if (pXml.ReadToDescendant("Object"))
            {
            do
                {
                var oi = new ObjectInfo();
                oi.Id = pXml["Id"];
                oi.Name = pXml["Name"];
                oi.Description = pXml["Description"];
                oi.TypeName = pXml["Type"];
                oi.FolderId = pXml["FolderId"];
                yield return oi;
                }
            while (pXml.ReadToNextSibling("Object"));
            pXml.Read();
            }

        pXml.IsStartElement("Relationships");
        if (pXml.IsEmptyElement)
            { pXml.Read(); }
        else if (pXml.ReadToDescendant("Relationship"))
            {
            do
                {
                var ri = new RelationshipInfo();
                ri.Id = pXml["Id"];
                ri.Description = pXml["Description"];
                ri.TypeName = pXml["Type"];
                // The depth is kept so that the loop below can read to this relationship's end
                // tag.
                int nRelDepth = pXml.Depth;
                // ObjectFrom must come before ObjectTo, and both must be siblings, because
                // ObjectTo is found by a sibling search from ObjectFrom. Positions are not read in
                // this pass.
                pXml.ReadToDescendant("ObjectFrom");
                ri.ObjectFromId = pXml["ObjRef"];
                pXml.ReadToNextSibling("ObjectTo");
                ri.ObjectToId = pXml["ObjRef"];
                // Reads on to the Relationship end tag so that the next ReadToNextSibling can look
                // for the next Relationship.
                while (pXml.Read() && pXml.Depth > nRelDepth) { }
                yield return ri;
                }
            while (pXml.ReadToNextSibling("Relationship"));
            pXml.Read();
            }

        // The enumeration stops after Relationships, and the Data end tag is left unread.
        yield break;
        }

    /// <summary>
    /// The same line-info cast as in XmlAdminReader, on this reader's shared cursor.
    /// </summary>
    public int LineNumber
        { get { return ((IXmlLineInfo)pXml).LineNumber; } }

    public int LinePosition
        { get { return ((IXmlLineInfo)pXml).LinePosition; } }
    }
