/*
 * Reads bulk-stored attribute values for objects of one type, within an inclusive object id range,
 * and flattens them into one row per attribute. BulkObjAttrQuerySpecification.Compile builds a
 * BulkObjAttrCompiledQuery for the repository's database family, which fixes the parameter prefix
 * and SQL text once. Execute then binds the type and range values, reads each object's content
 * column as bytes and parses it as XML. Every element named a becomes one ResultSet of object id,
 * attribute definition id and text, collected in BulkObjAttrQueryResult.AttrValues in ascending
 * object id order.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries
{
    internal class BulkObjAttrCompiledQuery : ICompiledQueryImpl
    {
        private string m_sql;
        private string m_paramPrefix;

        public BulkObjAttrCompiledQuery(DatabaseFamily databaseFamily)
        {
            // Oracle binds named parameters with a colon and other families with an at sign, so
            // the same prefix goes into both the SQL text and the parameter names bound in
            // Execute.
            m_paramPrefix = (databaseFamily == DatabaseFamily.Oracle) ? ":" : "@";

            // The join on t_objtype_cache keeps objects whose type is listed as a subtype of the
            // requested type id. The range on c_id includes both ends.
            m_sql = @"
                SELECT  o.c_id         AS f_objid,
                        ai.c_content   AS f_content
                FROM t_objinst o
                INNER JOIN t_objtype_cache                 otc1 ON o.c_objtypeid  = otc1.c_subtypeid
                INNER JOIN t_attrinst_bulk ai   ON o.c_id         = ai.c_objid
                WHERE otc1.c_objtypeid =  " + m_paramPrefix + @"objtypeid
                AND   o.c_id           >= " + m_paramPrefix + @"minobjid 
                AND   o.c_id           <= " + m_paramPrefix + @"maxobjid
                ORDER BY f_objid ASC";
        }

        public IQueryParameters GetParameters()
        {
            return new BulkObjAttrQueryParameters();
        }

        public IQueryResult Execute(IDatabaseRepository repository, IDbConnection openConnection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            // A parameters object of another type gives null here, and the first property access
            // below then throws.
            BulkObjAttrQueryParameters myParameters = parameters as BulkObjAttrQueryParameters;
            BulkObjAttrQueryResult myResults = new BulkObjAttrQueryResult();

            using (IDbCommand cmd = commandFactory.CreateCommand(openConnection))
            {
                cmd.CommandText = m_sql;
                // ObjTypeId is held as a string and parsed here, so a non-numeric value throws a
                // FormatException before the command runs.
                commandFactory.AddInputParameter(cmd, m_paramPrefix + "objtypeid", ParameterType.Int, 4, int.Parse(myParameters.ObjTypeId));
                commandFactory.AddInputParameter(cmd, m_paramPrefix + "minobjid", ParameterType.Int, 4, myParameters.MinObjectId);
                commandFactory.AddInputParameter(cmd, m_paramPrefix + "maxobjid", ParameterType.Int, 4, myParameters.MaxObjectId);
                cmd.CommandTimeout = 3600; //up to 1h

                using (IDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        var objectId = r.GetInt32(0);
                        // GetBytes with a null buffer returns the field's total length. That
                        // length sizes the array for the second call, which copies the whole
                        // value.
                        long nBytes = r.GetBytes(1, 0, null, 0, 0);
                        byte[] outBytes = new byte[nBytes];
                        r.GetBytes(1, 0, outBytes, 0, (int)nBytes);
                        using (var ms = new MemoryStream(outBytes))
                        {
                            XmlReader reader = XmlReader.Create(ms);
                            while(reader.Read())
                            {
                                // Only elements named a are read, and each one adds a result. One
                                // object row can therefore add many entries or none.
                                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "a")
                                {
                                    // int.Parse below throws on a missing or non-numeric id.
                                    // ReadString takes the element's text content.
                                    string id = reader["id"];
                                    string attrValue = reader.ReadString();

                                    BulkObjAttrQueryResult.ResultSet result = new BulkObjAttrQueryResult.ResultSet
                                    {
                                        ObjectId = objectId,
                                        AttrDefId = int.Parse(id),
                                        Value = attrValue
                                    };

                                    myResults.AttrValues.Add(result);
                                }
                            }
                        }
                    }

                    r.Close();
                }
            }

            return myResults;
        }
    }

    public class BulkObjAttrQueryParameters: IQueryParameters
    {
        public string ObjTypeId { get; set; }
        public string MinObjectId { get; set; }
        public string MaxObjectId { get; set; }
    }

    public class BulkObjAttrQueryResult : IQueryResult
    {
        public List<ResultSet> AttrValues = new List<ResultSet>();
        public struct ResultSet
        {
            public int ObjectId { get; set; }
            public int AttrDefId { get; set; }
            public object Value { get; set; }
        }
    }

    public class BulkObjAttrQuerySpecification: IQuerySpecificationImpl
    {
        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new BulkObjAttrCompiledQuery(pRepository.Database.DatabaseFamily);
        }

        public IQueryParameters GetParameters()
        {
            return new BulkObjAttrQueryParameters();
        }
    }
}
