/*
 * Scrambles the text in a repository folder tree in place, replacing each letter and digit with a
 * random one of the same kind while keeping length, punctuation and whitespace. Shred starts at
 * RootFolder and walks depth first. For each folder it rewrites the folder's name and description,
 * then each object's name, description, string attributes and string table cells, and the
 * description and string attributes of the object's forward relationships, and only then recurses
 * into child folders. Keys loaded by ReadSkip exempt some object names and attributes, so ReadSkip
 * must run before Shred. Progress lines go to the Report callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Tools.AdminCmd.Development
{
    public class DataShredder
    {
        private IDatabaseRepository m_pRepository;
        private HashSet<string> m_stSkipped = new HashSet<string>();

        public DataShredder(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
            RootFolder = pRepository.RootFolder;
            // A do-nothing default lets WriteLine call Report without a null check; assign a
            // callback to receive progress lines.
            Report = s =>
                {
                };
        }

        /// <summary>
        /// Starts at the repository root; setting it to a subfolder limits Shred to that subtree.
        /// </summary>
        public IFolder RootFolder { get; set; }

        public Action<string> Report { get; set; }

        public void ReadSkip(TextReader reader)
        {
            string s;
            while ((s = reader.ReadLine()) != null)
            {
                // Spaces and tabs are stripped everywhere in the line, not just trimmed, so
                // 'ObjectAttribute, Doc, Title' becomes the key 'ObjectAttribute,Doc,Title'; blank
                // lines and lines starting with # are ignored, and duplicates collapse in the set.
                s = s.Trim().Replace(" ", "").Replace("\t", "");
                if (!string.IsNullOrEmpty(s) && !s.StartsWith("#"))
                {
                    m_stSkipped.Add(s);
                }
            }
        }

        public void Shred()
        {
            // A single Random is passed through the whole recursion, so all replacement characters
            // come from one sequence.
            Random r = new Random();
            Shred(r, RootFolder);
        }

        private void Shred(Random r, IFolder pFolder)
        {
            WriteLine("Processing Folder [ID={0}] [Name={1}]...", pFolder.Id, pFolder.Name);
            // Folder names and descriptions are never checked against the skip set.
            pFolder.Name = GetShreddedString(r, pFolder.Name);
            pFolder.Description = GetShreddedString(r, pFolder.Description);
            foreach (var pObj in pFolder.GetObjects())
            {
                // Only the name can be exempted, by object type; the description is scrambled
                // regardless.
                if (!IsSkippedName(pObj.ObjType))
                {
                    pObj.Name = GetShreddedString(r, pObj.Name);
                }
                pObj.Description = GetShreddedString(r, pObj.Description);
                foreach (AttrValue attrVal in pObj.GetAttrValues())
                {
                    // Only assigned String-typed values are rewritten, and each is written back
                    // through SetAttrValue by type name and attribute name.
                    if (attrVal.AttrDef.AttrType.ValueType == AttrValueType.String && attrVal.IsValueAssigned &&
                        !IsSkipped(attrVal.AttrDef))
                    {
                        pObj.SetAttrValue(attrVal.AttrDef.ObjType.Name, attrVal.AttrDef.Name, 
                            GetShreddedString(r, (string)attrVal.Value));
                    }
                }
                List<AttrValue[]> tableAttrValues = pObj.GetTableAttrValues();
                if (tableAttrValues.Count > 0)
                {
                    // Cells are changed inside the arrays returned by GetTableAttrValues, and the
                    // whole list is handed back through SetTableAttrValues afterwards.
                    foreach (AttrValue[] attrVals in tableAttrValues)
                    {
                        for (int i = 0; i < attrVals.Length; i++)
                        {
                            if (attrVals[i].AttrDef.AttrType.ValueType == AttrValueType.String && attrVals[i].IsValueAssigned && 
                                !IsSkipped(attrVals[i].AttrDef))
                            {
                                attrVals[i].Value = GetShreddedString(r, (string)attrVals[i].Value);
                            }
                        }
                    }
                    pObj.SetTableAttrValues(tableAttrValues);
                }
                foreach (var pRship in pObj.GetRelationships(RelDirection.Forward))
                {
                    pRship.Description = GetShreddedString(r, pRship.Description);
                    foreach (RelAttrValue relAttrVal in pRship.GetAttrValues())
                    {
                        if (relAttrVal.AttrDef.AttrType.ValueType == AttrValueType.String && relAttrVal.IsValueAssigned && 
                            !IsSkipped(relAttrVal.AttrDef))
                        {
                            pRship.SetAttrValue(relAttrVal.AttrDef.Name, 
                                GetShreddedString(r, (string)relAttrVal.Value));
                        }
                    }
                }
            }
            foreach (var pChildFolder in pFolder.GetChildFolders())
            {
                Shred(r, pChildFolder);
            }
        }

        /// <summary>
        /// Maps each character by class, so 'Ab-12' could become 'Qx-70'. Upper- and lowercase
        /// letters outside ASCII, such as 'É', become ASCII letters, and all other characters are
        /// copied unchanged. A null s throws NullReferenceException from the foreach.
        /// </summary>
        private string GetShreddedString(Random r, string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                if (char.IsUpper(c))
                    sb.Append((char)('A' + r.Next(26)));
                else if (char.IsLower(c))
                    sb.Append((char)('a' + r.Next(26)));
                else if (char.IsDigit(c))
                    sb.Append((char)('0' + r.Next(10)));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Skip keys take the forms 'ObjectName,&lt;type&gt;',
        /// 'ObjectAttribute,&lt;type&gt;,&lt;attribute&gt;' and
        /// 'RelationshipAttribute,&lt;relationship type&gt;,&lt;attribute&gt;', and they are
        /// matched case-sensitively.
        /// </summary>
        private bool IsSkippedName(IObjType pObjType)
        {
            return m_stSkipped.Contains("ObjectName," + pObjType.Name);
        }

        private bool IsSkipped(IAttrDef pAttrDef)
        {
            return m_stSkipped.Contains("ObjectAttribute," + pAttrDef.ObjType.Name + "," + pAttrDef.Name);
        }

        private bool IsSkipped(IRelAttrDef pRelAttrDef)
        {
            return m_stSkipped.Contains("RelationshipAttribute," + pRelAttrDef.RelType.Name + "," + pRelAttrDef.Name);
        }

        private void WriteLine(string format, params string[] args)
        {
            Report(string.Format(format, args));
        }
    }
}
