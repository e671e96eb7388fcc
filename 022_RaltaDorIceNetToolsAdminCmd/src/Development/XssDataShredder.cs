/*
 * Overwrites descriptive texts across the repository with script-tag strings. Each string carries
 * a label and a filtered remnant of the original text, so the fields show an alert payload. Shred
 * first handles profiles, vaults, parties and non-Core packages, with their attribute types,
 * object types, relationship types and attribute definitions. It then recurses from RootFolder
 * through folders, objects, string attribute values, table attribute values, file content version
 * details and forward relationships. Entries loaded by ReadSkip before Shred keep chosen object
 * names or string attributes unchanged. Progress text goes to Report, which does nothing unless
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Model;

namespace RaltaDor.IceNet.Tools.AdminCmd.Development
{
    public class XssDataShredder
    {
        IDatabaseRepository m_pRepository;
        /// <summary>
        /// Holds entries of the form ObjectName,Type or ObjectAttribute,Type,Attr or
        /// RelationshipAttribute,RelType,Attr, with whitespace already removed.
        /// </summary>
        HashSet<string> m_stSkipped = new HashSet<string>();

        public XssDataShredder(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;

            // RootFolder defaults to the repository root but can be set to limit the folder walk
            // to one subtree.
            RootFolder = pRepository.RootFolder;
            Report = s => { };
        }

        public IFolder RootFolder
        {
            get;
            set;
        }

        public Action<string> Report
        {
            get;
            set;
        }

        /// <summary>
        /// Reads to the end of the reader. Spaces and tabs are removed everywhere in a line, so
        /// "ObjectName, X" matches "ObjectName,X". Blank lines and lines starting with # are
        /// ignored, and duplicate entries collapse in the set.
        /// </summary>
        public void ReadSkip(TextReader reader)
        {
            string line;

            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim().Replace(" ", "").Replace("\t", "");
                if (string.IsNullOrEmpty(line) || line.StartsWith("#"))
                {
                    continue;
                }

                m_stSkipped.Add(line);
            }
        }

        public void Shred()
        {
            // Profiles
            foreach (IProfile pProfile in m_pRepository.GetProfiles())
            {
                // Profiles whose names start with "System." are left unchanged, as are the
                // matching vaults below.
                if (pProfile.Name.StartsWith("System."))
                {
                    continue;
                }

                WriteLine("Processing Profile [ID={0}] [Name={1}]...", pProfile.Id, pProfile.Name);

                // Description
                pProfile.Description = GetShreddedString("ProfileDescription", pProfile.Description, 256);
            }

            // Vaults
            foreach (IVault pVault in m_pRepository.GetVaults())
            {
                if (pVault.Name.StartsWith("System."))
                {
                    continue;
                }

                WriteLine("Processing Vault [ID={0}] [Name={1}]...", pVault.Id, pVault.Name);

                // DisplayName, Description
                pVault.DisplayName = GetShreddedString("VaultDisplayName", pVault.DisplayName, 64);
                pVault.Description = GetShreddedString("VaultDescription", pVault.Description, 256);
            }

            // Parties
            foreach (IParty pParty in m_pRepository.GetParties())
            {
                // These three parties are matched by exact name and left unchanged.
                if (pParty.Name == "Everyone" || pParty.Name == "Administrator" || pParty.Name == "Administrators")
                {// Skip
                    continue;
                }

                WriteLine("Processing Party [ID={0}] [Name={1}]...", pParty.Id, pParty.Name);

                pParty.Description = GetShreddedString("PartyDescription", pParty.Description, 256);
                pParty.ExternalId = GetShreddedString("PartyExternalId", pParty.ExternalId, 256);
            }

            // Packages, ObjTypes, AttrTypes, RelTypes, AttrDefs
            foreach (IPackage pPackage in m_pRepository.GetPackages())
            {
                // The package named Core and all of its types are left unchanged.
                if (pPackage.Name == "Core")
                {// Skip Core-Package
                    continue;
                }

                WriteLine("Processing Package [ID={0}] [Name={1}]...", pPackage.Id, pPackage.Name);

                pPackage.DisplayName = GetShreddedString("PackageDisplayName", pPackage.DisplayName, 64);
                pPackage.Description = GetShreddedString("PackageDescription", pPackage.Description, 256);

                // AttrTypes
                foreach (IAttrType pAttrType in pPackage.GetAttrTypes())
                {
                    WriteLine("Processing AttrType [ID={0}] [Name={1}]...", pAttrType.Id, pAttrType.Name);

                    pAttrType.DisplayName = GetShreddedString("ObjTypeDisplayName", pAttrType.DisplayName, 64);
                    pAttrType.Description = GetShreddedString("ObjTypeDescription", pAttrType.Description, 256);
                }

                // ObjTypes, AttrDefs
                foreach (IObjType pObjType in pPackage.GetObjTypes())
                {
                    WriteLine("Processing ObjType [ID={0}] [Name={1}]...", pObjType.Id, pObjType.Name);

                    pObjType.DisplayName = GetShreddedString("ObjTypeDisplayName", pObjType.DisplayName, 64);
                    pObjType.Description = GetShreddedString("ObjTypeDescription", pObjType.Description, 256);

                    // AttrDefs
                    foreach (IAttrDef pAttrDef in pObjType.GetAttrDefs(false))
                    {
                        pAttrDef.DisplayName = GetShreddedString("AttrDefDisplayName", pAttrDef.DisplayName, 64);
                        pAttrDef.Description = GetShreddedString("AttrDefDescription", pAttrDef.Description, 256);
                    }
                }

                // RelTypes, RelAttrDefs
                foreach (IRelType pRelType in pPackage.GetRelTypes())
                {
                    WriteLine("Processing RelType [ID={0}] [Name={1}]...", pRelType.Id, pRelType.Name);

                    pRelType.DisplayName = GetShreddedString("RelTypeDisplayName", pRelType.DisplayName, 64);
                    pRelType.Description = GetShreddedString("RelTypeDescription", pRelType.Description, 256);

                    // AttrDefs
                    foreach (IRelAttrDef pAttrDef in pRelType.GetAttrDefs())
                    {
                        pAttrDef.DisplayName = GetShreddedString("AttrDefDisplayName", pAttrDef.DisplayName, 64);
                        pAttrDef.Description = GetShreddedString("AttrDefDescription", pAttrDef.Description, 256);
                    }
                }
            }

            // Folders, Objects, (Rel), KeyValue
            Shred(RootFolder);
        }

        /// <summary>
        /// Renames and redescribes the folder itself, including the starting folder. It handles all
        /// the folder's objects before recursing into its child folders, depth first.
        /// </summary>
        void Shred(IFolder pFolder)
        {
            WriteLine("Processing Folder [ID={0}] [Name={1}]...", pFolder.Id, pFolder.Name);

            // Name, Description
            pFolder.Name = GetShreddedString("FolderName", pFolder.Name, 256);
            pFolder.Description = GetShreddedString("FolderDescription", pFolder.Description, 256);

            // Process objects
            foreach (IObject pObject in pFolder.GetObjects())
            {
                /*
                currently this is not cleanly solved
                skipping is done by absolute name qualification, not taking alias names into account
                */

                // Name
                if (!IsSkippedName(pObject.ObjType))
                {
                    pObject.Name = GetShreddedString("ObjectName", pObject.Name, 256);
                }

                // Description
                pObject.Description = GetShreddedString("ObjectDescription", pObject.Description, 256);

                // AttrValues
                foreach (AttrValue pAttrValue in pObject.GetAttrValues())
                {
                    // Only values that are assigned, of String type and not listed in the skip set
                    // are rewritten.
                    if (pAttrValue.AttrDef.AttrType.ValueType != AttrValueType.String || !pAttrValue.IsValueAssigned || IsSkipped(pAttrValue.AttrDef))
                    {
                        continue;
                    }

                    // Written back by the definition's object type name and attribute name, so
                    // inherited attributes are addressed through their defining type.
                    pObject.SetAttrValue(pAttrValue.AttrDef.ObjType.Name, pAttrValue.AttrDef.Name, GetShreddedString("ObjectAttribute (" + pAttrValue.AttrDef.Name + ")", (string)pAttrValue.Value, 256));
                }

                // TableAttrValues
                List<AttrValue[]> lstTableAttrValues = pObject.GetTableAttrValues();
                // Rows are changed in place on their AttrValue objects and saved back in one
                // SetTableAttrValues call. Objects with no table rows skip the save.
                if (lstTableAttrValues.Count > 0)
                {
                    foreach (AttrValue[] pTableRow in lstTableAttrValues)
                    {
                        for (int i = 0; i < pTableRow.Length; i++)
                        {
                            if (pTableRow[i].AttrDef.AttrType.ValueType != AttrValueType.String || !pTableRow[i].IsValueAssigned || IsSkipped(pTableRow[i].AttrDef))
                            {
                                continue;
                            }

                            pTableRow[i].Value = GetShreddedString("ObjectTableAttribute (" + pTableRow[i].AttrDef.Name + ")", (string)pTableRow[i].Value, 256);
                        }
                    }
                    pObject.SetTableAttrValues(lstTableAttrValues);
                }

                // For files, each content version gets a new description and file name; only those
                // two values are passed to UpdateContentVersion.
                if (pObject.IsOf(m_pRepository.GetObjTypeByName("Core.File")))
                {
                    IFile pFile = pObject.Cast<IFile>();

                    foreach (ContentVersion pContentVersion in pFile.GetContentVersions())
                    {
                        pFile.UpdateContentVersion(pContentVersion.Version, GetShreddedString("ContentVersionDescription", pContentVersion.Description, 256), GetShreddedString("ContentVersionFilename", pContentVersion.FileName, 256));
                    }
                }

                // Relationships
                foreach (IRelationship pRel in pObject.GetRelationships(RelDirection.Forward))
                {
                    // Description
                    pRel.Description = GetShreddedString("RelationshipDescription", pRel.Description, 256);

                    foreach (RelAttrValue pRelAttrValue in pRel.GetAttrValues())
                    {
                        if (pRelAttrValue.AttrDef.AttrType.ValueType != AttrValueType.String || !pRelAttrValue.IsValueAssigned || IsSkipped(pRelAttrValue.AttrDef))
                        {
                            continue;
                        }

                        pRel.SetAttrValue(pRelAttrValue.AttrDef.Name, GetShreddedString("RelationshipAttribute (" + pRelAttrValue.AttrDef.Name + ")", (string)pRelAttrValue.Value, 256));
                    }
                }
            }

            foreach (IFolder pChildFolder in pFolder.GetChildFolders())
            {
                Shred(pChildFolder);
            }
        }

        /// <summary>
        /// Builds the script string so it fits maxLength. The template is 29 characters, 26 without
        /// {0}, and ": []" adds 4, so the remnant may use maxLength - 30 - context.Length
        /// characters. Example: context FolderName (10) and maxLength 256 allow 216 characters, and
        /// "Ab c" becomes &lt;script&gt;alert('FolderName: [Ab#c]')&lt;/script&gt;. For very long
        /// contexts Math.Max stops at 0, and the result can then exceed maxLength. s must not be
        /// null because Filter enumerates it.
        /// </summary>
        string GetShreddedString(string context, string s, int maxLength)
        {
            string shred = "<script>alert('{0}')</script>";
            int maxShreddedStringLength = Math.Max(0, maxLength - (shred.Length - "{0}".Length) - ": []".Length - context.Length);

            string filtered = Filter(s);

            return string.Format(shred, context + ": [" + (filtered.Length > maxShreddedStringLength ? filtered.Substring(0, maxShreddedStringLength) : filtered) + "]");
        }

        /// <summary>
        /// Letters and digits are kept and every other character becomes '#'. This includes spaces,
        /// quotes and angle brackets, so the remnant cannot end the alert's quoted string or the
        /// tag.
        /// </summary>
        string Filter(string s)
        {
            StringBuilder sb = new StringBuilder();

            foreach (char c in s)
            {
                if (char.IsUpper(c))
                {
                    sb.Append(c);
                    continue;
                }
                if (char.IsLower(c))
                {
                    sb.Append(c);
                    continue;
                }
                if (char.IsDigit(c))
                {
                    sb.Append(c);
                    continue;
                }

                sb.Append('#');
            }

            return sb.ToString();
        }

        /// <summary>
        /// Used only for object names, and matched by the type's exact Name.
        /// </summary>
        bool IsSkippedName(IObjType pObjType)
        {
            return m_stSkipped.Contains("ObjectName," + pObjType.Name);
        }

        bool IsSkipped(IAttrDef pAttrDef)
        {
            return m_stSkipped.Contains("ObjectAttribute," + pAttrDef.ObjType.Name + "," + pAttrDef.Name);
        }

        bool IsSkipped(IRelAttrDef pRelAttrDef)
        {
            return m_stSkipped.Contains("RelationshipAttribute," + pRelAttrDef.RelType.Name + "," + pRelAttrDef.Name);
        }

        /// <summary>
        /// Formats the message and passes it to Report.
        /// </summary>
        void WriteLine(string format, params string[] args)
        {
            Report(string.Format(format, args));
        }
    }
}
