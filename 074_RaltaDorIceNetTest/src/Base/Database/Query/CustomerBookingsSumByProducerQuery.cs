/*
 * Runs an expand query that starts at an anchor object, follows the CustomerBookings relationship
 * in reverse and returns rows that each hold a summed Price and a Manufacturer reached through two
 * more relationship hops. CreateSpecification builds the query definition in code, and
 * CompileQuery turns it into a compiled query. The anchor-based Execute caches that compiled query
 * in a static field shared by all instances. The second Execute compiles a caller-supplied
 * specification on every call, and GetParameters fills parameters the same way the cached path
 * does. Both Execute overloads copy each table row into a result object and replace null cells
 * with 0 or an empty string.
 */
using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{

    /// <summary>Ergebnisstruktur von CustomerBookingsSumByProducer.</summary>
    public class CustomerBookingsSumByProducerQueryResult
    {
        public double PriceSum;
        public string VehicleModelProducer;
    }

    /// <summary>
    /// Execution Interface für expandierende Query CustomerBookingsSumByProducer.
    /// </summary>
    public class CustomerBookingsSumByProducerQuery
    {
        /// <summary>
        /// The repository is kept for every call and is used both to compile and to execute the
        /// query.
        /// </summary>
        public CustomerBookingsSumByProducerQuery(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        /// <summary>Ausführung der Query. Die Statements der Query werden bei der ersten
        /// Ausführung kompiliert. Die kompilierte Query wird in einem statischen Feld
        /// gespeichert.</summary>
        public CustomerBookingsSumByProducerQueryResult[] Execute(string anchorObjectId, int maxResults)
        {
            // Double-checked locking: the unlocked test skips the lock once the query is cached,
            // and the second test inside the lock stops two threads that both saw null from
            // compiling twice.
            if (s_pCompiledQuery == null)
            {
                lock (thisLock)
                {
                    if (s_pCompiledQuery == null)
                    {
                        // Compilation uses this instance's repository, so the cached query comes
                        // from whichever instance first reached this point. Later instances reuse
                        // it, even if they hold a different repository.
                        ICompiledQuery pQuery = CompileQuery();
                        // The full barrier keeps the writes made while compiling from moving past
                        // the assignment below, so a thread that reads a non-null field without
                        // the lock sees a finished query.
                        System.Threading.Thread.MemoryBarrier();
                        s_pCompiledQuery = pQuery;
                    }
                }
            }
            // Parameters are fetched fresh from the compiled query on each call and then
            // overwritten. The cast expects expand parameters, matching the expand specification
            // compiled above.
            ExpandQueryParameters pParams = (ExpandQueryParameters)s_pCompiledQuery.GetParameters();

            pParams.AnchorObjectId = anchorObjectId;
            // Authorization checks are not skipped, while UserName is empty and MinAuthLevel is 0;
            // CreateSpecification also sets CheckAuthorization to false.
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            // An offset of 0 and the caller's MaxResults ask for the first rows only; the
            // specification sets IsPaged to false.
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;
            
            // The result array is sized to the table's row count, so zero rows give an empty
            // array, never null.
            DbTable pTable = (DbTable)m_pRepository.ExecuteQuery(s_pCompiledQuery, pParams);

            CustomerBookingsSumByProducerQueryResult[] aResults = new CustomerBookingsSumByProducerQueryResult[pTable.Rows.Count];
            for(int iRow = 0; iRow < pTable.Rows.Count; iRow++)
            {
                CustomerBookingsSumByProducerQueryResult pResult = new CustomerBookingsSumByProducerQueryResult();

                // Column indexes follow the order of Fields in CreateSpecification: 0 is PriceSum
                // and 1 is VehicleModelProducer. Reordering the fields there without changing
                // these indexes breaks the casts.
                if (pTable[iRow][0] != null)
                {
                    // Unboxing needs the cell to hold exactly a double; a boxed float or decimal
                    // would throw InvalidCastException.
                    pResult.PriceSum = (double)pTable[iRow][0];
                }
                else
                {
                    // A null sum cell becomes 0, so callers cannot tell it apart from a real sum
                    // of 0.
                    pResult.PriceSum = 0;
                }
                if (pTable[iRow][1] != null)
                {
                    pResult.VehicleModelProducer = (string)pTable[iRow][1];
                }
                else
                {
                    // A null manufacturer becomes an empty string, so a row with a null producer
                    // reads the same as one whose producer is empty.
                    pResult.VehicleModelProducer = "";
                }
                aResults[iRow] = pResult;
            }

            return aResults;
        }

        /// <summary>Ausführung der Query einer Execution Interface-Instanz. Die Query
        /// wird bei jedem Aufruf kompiliert.</summary>
        public CustomerBookingsSumByProducerQueryResult[] Execute(ExpandQuerySpecification pQuerySpec, ExpandQueryParameters pParams)
        {
            // Unlike the cached overload, this compiles on every call and leaves s_pCompiledQuery
            // untouched, so a specification the caller has changed applies at once. The caller
            // must supply matching parameters, for example from GetParameters.
            ICompiledQuery pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);
            DbTable pTable = (DbTable)m_pRepository.ExecuteQuery(pCompiledQuery, pParams);

            // This row copy repeats the cached overload's loop and expects the same layout, so a
            // caller's specification must keep a double at column 0 and a string at column 1.
            CustomerBookingsSumByProducerQueryResult[] aResults = new CustomerBookingsSumByProducerQueryResult[pTable.Rows.Count];
            for (int iRow = 0; iRow < pTable.Rows.Count; iRow++)
            {
                CustomerBookingsSumByProducerQueryResult pResult = new CustomerBookingsSumByProducerQueryResult();

                if (pTable[iRow][0] != null)
                {
                    pResult.PriceSum = (double)pTable[iRow][0];
                }
                else
                {
                    pResult.PriceSum = 0;
                }
                if (pTable[iRow][1] != null)
                {
                    pResult.VehicleModelProducer = (string)pTable[iRow][1];
                }
                else
                {
                    pResult.VehicleModelProducer = "";
                }
                aResults[iRow] = pResult;
            }

            return aResults;
        }

        /// <summary>Pendant zu GetParameters der kompilierten Query.</summary>
        public ExpandQueryParameters GetParameters(ExpandQuerySpecification pQuerySpec, string anchorObjectId, int maxResults)
        {
            // Takes a parameter object from the given specification and applies the same values as
            // the cached Execute. With spec from CreateSpecification, Execute(spec,
            // GetParameters(spec, id, n)) therefore matches Execute(id, n), apart from the
            // recompilation.
            ExpandQueryParameters pParams = (ExpandQueryParameters)pQuerySpec.GetParameters();

            pParams.AnchorObjectId = anchorObjectId;
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;

            return pParams;
        }

        /// <summary>Erzeugt QuerySpezifikation aus dieser Klasse.</summary>
        public ExpandQuerySpecification CreateSpecification()
        {
            // The specification is rebuilt from scratch on each call, so changing a returned
            // instance never reaches a query that is already cached.
            ExpandQuerySpecification pSpec = IceNetSdk.CreateExpandQuerySpecification();
            pSpec.Name = "CustomerBookingsSumByProducer";
            pSpec.IsCount = false;
            pSpec.IsPaged = false;
            pSpec.IsDistinct = false;
            // AnchorType Any sets no anchor type, so the anchor is given only by the id passed at
            // execution time.
            pSpec.AnchorType = ExpandAnchorType.Any;
            pSpec.CheckAuthorization = false;
            pSpec.AuthorizationTarget = AuthorizedItemType.Object;
            pSpec.CheckQualifications.AddRange(new string[] {});
            pSpec.QualificationTarget = AuthorizedItemType.Object;
            // A single step walks from the anchor across RaltaDor.ICR.CustomerBookings in reverse
            // direction; both fields refer back to it through StepRefIndex 0.
            pSpec.Steps.Add(new ExpandStep());
            pSpec.Steps[0].RelTypeName = "RaltaDor.ICR.CustomerBookings";
            pSpec.Steps[0].RelDirection = RelDirection.Reverse;
            pSpec.Steps[0].IsObjTypeRelevant = false;
            pSpec.Steps[0].ObjTypeName = "";
            pSpec.Steps[0].SortByPosition = false;
            pSpec.Fields.Add(new ExpandField());
            // PriceSum reads the Price attribute declared on RaltaDor.ICR.Booking from the
            // relationship item of step 0, and Aggregation.Sum adds these values up.
            pSpec.Fields[0].Name = "PriceSum";
            pSpec.Fields[0].StepRefIndex = 0;
            pSpec.Fields[0].ItemType = ExpandItemType.Relationship;
            pSpec.Fields[0].FieldType = ExpandFieldType.Attribute;
            pSpec.Fields[0].AttrDefDeclTypeName = "RaltaDor.ICR.Booking";
            pSpec.Fields[0].AttrDefName = "Price";
            pSpec.Fields[0].Aggregation = Aggregation.Sum;
            pSpec.Fields.Add(new ExpandField());
            pSpec.Fields[1].Name = "VehicleModelProducer";
            // From step 0, two extra hops, BookedVehicle and then VehicleModel, both in reverse,
            // lead to the item whose Manufacturer attribute declared on RaltaDor.ICR.Model is
            // read.
            pSpec.Fields[1].AddSteps = new System.Collections.Generic.List<ExpandAddStep>();
            pSpec.Fields[1].AddSteps.Add(new ExpandAddStep());
            pSpec.Fields[1].AddSteps[0].RelTypeName = "RaltaDor.ICR.BookedVehicle";
            pSpec.Fields[1].AddSteps[0].RelDirection = RelDirection.Reverse;
            pSpec.Fields[1].AddSteps.Add(new ExpandAddStep());
            pSpec.Fields[1].AddSteps[1].RelTypeName = "RaltaDor.ICR.VehicleModel";
            pSpec.Fields[1].AddSteps[1].RelDirection = RelDirection.Reverse;
            pSpec.Fields[1].StepRefIndex = 0;
            pSpec.Fields[1].ItemType = ExpandItemType.Relationship;
            pSpec.Fields[1].FieldType = ExpandFieldType.Attribute;
            pSpec.Fields[1].AttrDefDeclTypeName = "RaltaDor.ICR.Model";
            pSpec.Fields[1].AttrDefName = "Manufacturer";
            // Only this field sets GroupPriority, and field 0 is the only field with an
            // aggregation.
            pSpec.Fields[1].GroupPriority = 1;

            return pSpec;
        }

        /// <summary>Kompiliert die Query.</summary>
        private ICompiledQuery CompileQuery()
        {
            // Called only from the locked block of the cached Execute, so it normally runs once
            // for the lifetime of the static field.
            ExpandQuerySpecification pSpec = CreateSpecification();
            return m_pRepository.CompileQuery(pSpec);
        }

        /// <summary>
        /// Shared by every instance and every repository, and never reset in this class.
        /// </summary>
        private static ICompiledQuery s_pCompiledQuery = null;
        /// <summary>
        /// Static lock object, shared by all instances, that guards only the first compilation.
        /// </summary>
        private static object         thisLock = new object();

        /// <summary>
        /// Set in the constructor and used for both compiling and executing.
        /// </summary>
        IDatabaseRepository m_pRepository;
    }
}
