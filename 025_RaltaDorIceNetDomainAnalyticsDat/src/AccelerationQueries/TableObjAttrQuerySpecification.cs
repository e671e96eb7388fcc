using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.AccelerationQueries
{
    /// <summary>
    /// Same range and type rules as the standard object query, but for table-valued attributes
    /// stored as XML.
    /// </summary>
    public class TableObjAttrQueryParameters : IQueryParameters
    {
        public string ObjTypeId { get; set; }
        public string MinObjectId { get; set; }
        public string MaxObjectId { get; set; }
    }

    /// <summary>
    /// Each array in AttrValues is one table row; its slots follow the column order given by the c
    /// elements, and rows from all objects are appended to one list.
    /// </summary>
    public class TableObjAttrQueryResult : IQueryResult
    {
        public struct ResultSet
        {
            public int ObjectId { get; set; }
            public int AttrDefId { get; set; }
            public object Value { get; set; }
        }
        public List<ResultSet[]> AttrValues = new List<ResultSet[]>();
    }

    internal class TableObjAttrCompiledQuery : ICompiledQueryImpl
    {
        private string        m_sql;
        private string        m_paramPrefix;

        public TableObjAttrCompiledQuery(DatabaseFamily databaseFamily)
        {
            //parameter prefixes
            m_paramPrefix  = databaseFamily == DatabaseFamily.Oracle ? ":" : "@";

            //  Setup the SQL
            //
            //  As this query has various levels of performance from different database engines it has been moved here to allow as much
            //  optimisation as possible.  Initialy I started to look at this from the object instance side but selecting the types of 
            //  objects became a real bear when configuration rules allowed for polymorphism.  So we approach this one from the attribute
            //  side.  The main one for Hsql, SqlServer and PostgreSql is that there is no concept of parameter markers in the database
            //  this must be performed by Iceweb, Oracle these are necessary to allow the query to be stored in cache
            m_sql = @"
                SELECT  o.c_id         AS f_objid,
                        ai.c_content   AS f_content
                FROM t_objinst o
                INNER JOIN t_objtype_cache                 otc1 ON o.c_objtypeid  = otc1.c_subtypeid
                INNER JOIN t_attrinst_table ai   ON o.c_id         = ai.c_objid
                WHERE otc1.c_objtypeid =  " + m_paramPrefix + @"objtypeid
                AND   o.c_id           >= " + m_paramPrefix + @"minobjid 
                AND   o.c_id           <= " + m_paramPrefix + @"maxobjid
                ORDER BY f_objid ASC";
        }

        #region ICompiledQueryImpl Members

        public IQueryParameters GetParameters()
        {
            return new TableObjAttrQueryParameters();
        }

        /// <summary>
        /// Unpacks each object's XML blob into rows, one ResultSet per cell.
        /// </summary>
        public IQueryResult Execute(IDatabaseRepository repository, IDbConnection openConnection, ICommandFactory commandFactory, IQueryParameters parameters)
        {
            var p = parameters as TableObjAttrQueryParameters;

            var qr = new TableObjAttrQueryResult();
            using (var dbCommand = commandFactory.CreateCommand(openConnection))
            {
                dbCommand.CommandText = m_sql;

                commandFactory.AddInputParameter(dbCommand, m_paramPrefix + "objtypeid", ParameterType.Int, 4,                               (int) Int32.Parse(p.ObjTypeId));
                commandFactory.AddInputParameter(dbCommand, m_paramPrefix + "minobjid",  ParameterType.Int, 4,                               p.MinObjectId);
                commandFactory.AddInputParameter(dbCommand, m_paramPrefix + "maxobjid",  ParameterType.Int, 4,                               p.MaxObjectId);

                // One hour, since whole blobs are read for every object in the range.
                dbCommand.CommandTimeout = 3600;
                var reader = dbCommand.ExecuteReader();
                while (reader.Read())
                {
                    var objid = reader.GetInt32(0);

                    //There is no Core API that gets us what we need, funnily enough there is no definitive
                    //specification of the underlying database type - although clearly it is a SQL BLOB
                    //heres what we have to do to convert it into something I hope works across all providers!
                    var blobLength = reader.GetBytes(1,0,null,0,0);
                    // The first GetBytes call with a null buffer only returns the length; the
                    // second copies the data. A blob over 2 GB would overflow the int cast.
                    var blob = new byte[blobLength];
                    reader.GetBytes(1,0,blob,0,(int) blobLength);

                    // Column IDs are collected in document order from c elements, so they must
                    // appear before any r element.
                    var classes = new List<string>();
                    int index = 0;
                    TableObjAttrQueryResult.ResultSet[] newrow = null;
                    using (var mem = new MemoryStream(blob))
                    {
                        var xtr = XmlReader.Create(mem);
                        while (xtr.Read())
                        {
                            if (xtr.NodeType == XmlNodeType.Element && xtr.LocalName == "c")
                            {
                                var classid = xtr["id"];
                                classes.Add(classid);
                            }
                            else if (xtr.NodeType == XmlNodeType.Element && xtr.LocalName == "r")
                            {
                                // Each r starts a new row sized to the columns seen so far; a cell
                                // element before the first r would hit a null newrow.
                                newrow = new TableObjAttrQueryResult.ResultSet[classes.Count];
                                qr.AttrValues.Add(newrow);
                                // Cells fill the row left to right, so the third a or n of a row
                                // maps to the third column. More cells than columns throws.
                                index = 0;
                            }
                            else if (xtr.NodeType == XmlNodeType.Element && xtr.LocalName == "a")
                            {
                                var classid = classes[index];
                                // ReadString returns the element's text, so a value is kept as a
                                // string, not typed.
                                var value   = xtr.ReadString();
                                var newRecord = new TableObjAttrQueryResult.ResultSet {ObjectId = objid, AttrDefId = int.Parse(classid), Value = value};
                                newrow[index] = newRecord;
                                index++;
                            }
                            else if (xtr.NodeType == XmlNodeType.Element && xtr.LocalName == "n")
                            {
                                var classid = classes[index];
                                // An n element marks an empty cell and is stored as DBNull rather
                                // than a missing entry, keeping the column positions intact.
                                var newRecord = new TableObjAttrQueryResult.ResultSet {ObjectId = objid, AttrDefId = int.Parse(classid), Value = DBNull.Value};
                                newrow[index] = newRecord;
                                index++;
                            }
                        }
                    }
                }
                reader.Close();
            }

            return qr;
        }

        #endregion
    }

    public class TableObjAttrQuerySpecification : IQuerySpecificationImpl
    {
        #region IQuerySpecificationImpl Members

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new TableObjAttrCompiledQuery(pRepository.Database.DatabaseFamily);
        }

        public IQueryParameters GetParameters()
        {
            return new TableObjAttrQueryParameters();
        }

        #endregion
    }
}
