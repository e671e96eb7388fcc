/*
 * Walks every relationship type in every package and checks the number of relationships each
 * object has against the type's cardinality. Check() drives the walk. Check(IRelType) turns the
 * cardinality of the far side into a minimum and maximum for each related object type. The public
 * five-argument Check pages through a grouped count query and prints each object whose count falls
 * outside that range as Id|TypeName|Name|count on standard output. Start and end UTC times go to
 * standard error.
 */
using System;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Tools.AdminCmd.Data
{
    public class CardinalityChecker
    {
        IDatabaseRepository m_pRepository;

        /// <summary>
        /// Read only while the minimum is worked out in Check(IRelType).
        /// </summary>
        bool m_aggregation = false;
        public bool Aggregation
        {
            get { return m_aggregation; }
            set { m_aggregation = value; }
        }

        /// <summary>
        /// Rows per page of the count query. A page holding at least this many rows makes the loop
        /// fetch another page.
        /// </summary>
        int m_chunkSize = 1000;
        public int ChunkSize
        {
            get { return m_chunkSize; }
            set { m_chunkSize = value; }
        }

        public CardinalityChecker(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        public void Check()
        {
            // The timestamps go to standard error so they stay apart from the report lines on
            // standard output.
            Console.Error.WriteLine(DateTime.UtcNow);
            // Relationship types
            foreach (IPackage pPackage in m_pRepository.GetPackages())
            {
                Console.WriteLine("***** Processing Package [ID={0}] [Name={1}]...", pPackage.Id, pPackage.Name);

                foreach (IRelType pRelType in pPackage.GetRelTypes())
                {
                    Console.WriteLine("===== Processing RelType [ID={0}] [Name={1}]...", pRelType.Id, pRelType.Name);

                    Check(pRelType);
                }
            }
            Console.Error.WriteLine(DateTime.UtcNow);
        }

        /// <summary>
        /// For the From side the bounds come from CardinalityTo. C1 and C1_n give a minimum of 1,
        /// and C0_n, C1_n and Aggregation give a maximum of Int32.MaxValue; anything else gives 0
        /// and 1. For example, C1 gives 1..1 and C0_n gives 0..MaxValue.
        /// </summary>
        void Check(IRelType pRelType)
        {
            // from : to
            foreach (IObjType pObjType in pRelType.GetRelatedTypes(Direction.From))
            {
                int min = (Aggregation && pRelType.CardinalityTo == Cardinality.C1) || pRelType.CardinalityTo == Cardinality.C1 || pRelType.CardinalityTo == Cardinality.C1_n ? 1 : 0;
                int max = pRelType.CardinalityTo == Cardinality.C0_n || pRelType.CardinalityTo == Cardinality.C1_n || pRelType.CardinalityTo == Cardinality.Aggregation ? Int32.MaxValue : 1;

                // A 0..MaxValue range can never be broken, so no query runs for it.
                if (min > 0 || max < Int32.MaxValue)
                {
                    Check(pObjType, pRelType, RelDirection.Forward, min, max);
                }
            }

            // to : from
            foreach (IObjType pObjType in pRelType.GetRelatedTypes(Direction.To))
            {
                // The To side uses the same mapping, but applied to CardinalityFrom.
                int min = (Aggregation && pRelType.CardinalityFrom == Cardinality.C1) || pRelType.CardinalityFrom == Cardinality.C1 || pRelType.CardinalityFrom == Cardinality.C1_n ? 1 : 0;
                int max = pRelType.CardinalityFrom == Cardinality.C0_n || pRelType.CardinalityFrom == Cardinality.C1_n || pRelType.CardinalityFrom == Cardinality.Aggregation ? Int32.MaxValue : 1;

                if (min > 0 || max < Int32.MaxValue)
                {
                    Check(pObjType, pRelType, RelDirection.Reverse, min, max);
                }
            }
        }

        /// <summary>
        /// The query takes objects of pObjType, subtypes included since IsExactType is false. It
        /// groups them by Id, TypeName and Name, and counts their relationships of pRelType in the
        /// given direction. It sorts by Id and keeps only Ids greater than LastId, so each page
        /// carries on where the previous one ended.
        /// </summary>
        public void Check(IObjType pObjType, IRelType pRelType, RelDirection direction, int min, int max)
        {
            Console.WriteLine("----- Processing ObjTypeType [Name={0}] {1} RelType [Name={2}] ({3})...", pObjType.Name, direction == RelDirection.Forward ? "-->" : "<--", pRelType.Name, direction == RelDirection.Forward ? pRelType.CardinalityTo : pRelType.CardinalityFrom);


            FindQuerySpecification pQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='Objects' IsExactType='false' ObjTypeName='" + pObjType.Name + @"' Range='Global' CheckAuthorization='false' IsPaged='false'>
		            <Field Name='Id'				ItemType='Object' FieldType='Id'              GroupPriority='1' SortPriority='1' />
		            <Field Name='TypeName'			ItemType='Object' FieldType='TypeName'        GroupPriority='2' />
		            <Field Name='Name'				ItemType='Object' FieldType='Name'            GroupPriority='3' />
		            <Field Name='RelId'				ItemType='Relationship' FieldType='Id' AddStepRelDirection='" + direction.ToString() + @"'  AddStepRelTypeName='" + pRelType.Name + @"' Aggregation='Count' />

		            <Constraint Parameter0Name='LastId'	ItemType='Object' FieldType='Id' ConstraintType='Greater' />
	            </FindQuery>");
            ICompiledQuery pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);

            // Starting value of the LastId constraint. Each later page uses the Id in the last row
            // of the page before it.
            string lastId = "-1";
            bool done = false;
            while (!done)
            {
                // Parameters are fetched fresh on every pass, so the LastId constraint is added
                // once per page.
                FindQueryParameters pQueryParams = (FindQueryParameters)pCompiledQuery.GetParameters();
                pQueryParams.ConstraintValues.Add(new FindConstraintValue("LastId", lastId));
                pQueryParams.MaxResults = ChunkSize;

                // Set again before each page is executed.
                m_pRepository.CommandTimeout = 3600;

                DbTable pQueryResult = (DbTable)m_pRepository.ExecuteQuery(pCompiledQuery, pQueryParams);

                foreach (DbTableRow pQueryResultRow in pQueryResult.Rows)
                {
                    // Column order follows the Field elements: 0 Id, 1 TypeName, 2 Name, 3 the
                    // relationship count.
                    int count = (int)pQueryResultRow[3];
                    // With a 1..1 range, a count of 0 is printed by this test and a count of 2 by
                    // the next one.
                    if (count < min)
                    {
                        Console.WriteLine(string.Format("{0}|{1}|{2}|{3}", pQueryResultRow[0], pQueryResultRow[1], pQueryResultRow[2], pQueryResultRow[3]));
                    }
                    
                    if (count > max)
                    {
                        Console.WriteLine(string.Format("{0}|{1}|{2}|{3}", pQueryResultRow[0], pQueryResultRow[1], pQueryResultRow[2], pQueryResultRow[3]));
                    }
                }

                // A short page ends the loop. When the total is an exact multiple of ChunkSize,
                // one more query runs and returns no rows.
                if (pQueryResult.Rows.Count >= ChunkSize)
                {
                    lastId = (string)pQueryResult.Rows[pQueryResult.Rows.Count - 1][0];
                    Console.WriteLine("..... " + lastId);
                }
                else
                {
                    done = true;
                }
            }
        }
    }
}
