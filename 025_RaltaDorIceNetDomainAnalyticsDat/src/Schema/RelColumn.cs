/*
 * Describes an integer column that links a table to an object type. It is named from that type's
 * short name plus "Id", whatever the field-prefix setting. For an abstract type it also collects
 * the numeric ids of every non-abstract subtype, leaving abstract subtypes out; for a concrete
 * type the list stays empty.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Schema
{
    public class RelColumn : BaseColumn
    {
        public string ObjTypeId { get; set; }
        public List<int> SubObjTypeIds { get; set; }
        public bool IsExtended;

        public RelColumn(IObjType objType, IRelType relType)
            : base(objType.GetShortName() + "Id", AttrValueType.Integer)
        {
            ObjTypeId = objType.Id;
            SubObjTypeIds = new List<int>();
            if (objType.IsAbstract)
            {
                foreach (IObjType subObjType in objType.GetAllSubtypes())
                {                  
                    if (!subObjType.IsAbstract)
                    {
                        // Subtype ids must be numeric strings, because int.Parse throws
                        // FormatException otherwise.
                        SubObjTypeIds.Add(int.Parse(subObjType.Id));
                    }
                }
            }
        }
    }
}
