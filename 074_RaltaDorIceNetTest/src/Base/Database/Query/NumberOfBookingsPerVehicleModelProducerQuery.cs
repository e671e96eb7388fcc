/*
 * Runs a global find query over bookings, where each row holds a Manufacturer and a count of
 * booking names. The Manufacturer is reached from each booking through two reverse relationship
 * hops. CreateSpecification builds the definition, and the Execute that takes only maxResults
 * compiles it once through CompileQuery and caches it in a static field shared by every instance.
 * The other Execute compiles a caller-supplied specification on each call, and GetParameters
 * prepares parameters as the cached path does. Both overloads turn each table row into a result,
 * mapping null cells to an empty string or 0.
 */
using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{

    /// <summary>Ergebnisstruktur von NumberOfBookingsPerVehicleModelProducer.</summary>
    public class NumberOfBookingsPerVehicleModelProducerQueryResult
    {
        public string Producer;
        public int BookingCount;
    }

    /// <summary>
    /// Execution Interface für find Query NumberOfBookingsPerVehicleModelProducer.
    /// </summary>
    public class NumberOfBookingsPerVehicleModelProducerQuery
    {
        /// <summary>
        /// The repository is kept for compiling and executing this instance's queries.
        /// </summary>
        public NumberOfBookingsPerVehicleModelProducerQuery(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        /// <summary>Ausführung der Query. Die Statements der Query werden bei der ersten
        /// Ausführung kompiliert. Die kompilierte Query wird in einem statischen Feld
        /// gespeichert.</summary>
        public NumberOfBookingsPerVehicleModelProducerQueryResult[] Execute(int maxResults)
        {
            // Double-checked locking: the outer test avoids the lock after the first compilation,
            // and the inner test stops a second thread that also saw null from compiling again.
            if (s_pCompiledQuery == null)
            {
                lock (thisLock)
                {
                    if (s_pCompiledQuery == null)
                    {
                        // The repository of the first instance to get here compiles the query that
                        // all later instances reuse.
                        ICompiledQuery pQuery = CompileQuery();
                        // The barrier keeps the compiled query's construction from being reordered
                        // after its publication, so a reader of a non-null field without the lock
                        // sees it complete.
                        System.Threading.Thread.MemoryBarrier();
                        s_pCompiledQuery = pQuery;
                    }
                }
            }
            // The cast expects find parameters, matching the find specification compiled above.
            FindQueryParameters pParams = (FindQueryParameters)s_pCompiledQuery.GetParameters();

            // Every call passes an empty ObjTypeId and FolderId and a MaxFolderLevel of 0; the
            // specification itself sets ObjTypeName and a global range.
            pParams.ObjTypeId = "";
            pParams.FolderId = "";
            pParams.MaxFolderLevel = 0;
            // SkipAuthCheck stays false with an empty UserName, and the specification sets
            // CheckAuthorization to false.
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            pParams.PagingOffset = 0;
            // Only MaxResults comes from the caller, and the offset is always 0.
            pParams.MaxResults = maxResults;
            
            // Zero rows give an empty array, never null.
            DbTable pTable = (DbTable)m_pRepository.ExecuteQuery(s_pCompiledQuery, pParams);

            NumberOfBookingsPerVehicleModelProducerQueryResult[] aResults = new NumberOfBookingsPerVehicleModelProducerQueryResult[pTable.Rows.Count];
            for(int iRow = 0; iRow < pTable.Rows.Count; iRow++)
            {
                NumberOfBookingsPerVehicleModelProducerQueryResult pResult = new NumberOfBookingsPerVehicleModelProducerQueryResult();

                // Column 0 is Producer and column 1 is BookingCount, following the order of Fields
                // in CreateSpecification; here the string comes first, unlike in the producer sum
                // query.
                if (pTable[iRow][0] != null)
                {
                    pResult.Producer = (string)pTable[iRow][0];
                }
                else
                {
                    // A null manufacturer becomes an empty string, so rows with a null producer
                    // and rows with an empty producer look alike.
                    pResult.Producer = "";
                }
                if (pTable[iRow][1] != null)
                {
                    // Unboxing needs the cell to hold exactly an int; a count stored as long or
                    // decimal would throw InvalidCastException.
                    pResult.BookingCount = (int)pTable[iRow][1];
                }
                else
                {
                    // A null count becomes 0.
                    pResult.BookingCount = 0;
                }
                aResults[iRow] = pResult;
            }

            return aResults;
        }

        /// <summary>Ausführung der Query einer Execution Interface-Instanz. Die Query
        /// wird bei jedem Aufruf kompiliert.</summary>
        public NumberOfBookingsPerVehicleModelProducerQueryResult[] Execute(FindQuerySpecification pQuerySpec, FindQueryParameters pParams)
        {
            // Compiled on every call and never cached, so changes to the passed specification
            // apply immediately. The loop below still expects a string in column 0 and an int in
            // column 1.
            ICompiledQuery pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);
            DbTable pTable = (DbTable)m_pRepository.ExecuteQuery(pCompiledQuery, pParams);

            NumberOfBookingsPerVehicleModelProducerQueryResult[] aResults = new NumberOfBookingsPerVehicleModelProducerQueryResult[pTable.Rows.Count];
            for (int iRow = 0; iRow < pTable.Rows.Count; iRow++)
            {
                NumberOfBookingsPerVehicleModelProducerQueryResult pResult = new NumberOfBookingsPerVehicleModelProducerQueryResult();

                if (pTable[iRow][0] != null)
                {
                    pResult.Producer = (string)pTable[iRow][0];
                }
                else
                {
                    pResult.Producer = "";
                }
                if (pTable[iRow][1] != null)
                {
                    pResult.BookingCount = (int)pTable[iRow][1];
                }
                else
                {
                    pResult.BookingCount = 0;
                }
                aResults[iRow] = pResult;
            }

            return aResults;
        }

        /// <summary>Pendant zu GetParameters der kompilierten Query.</summary>
        public FindQueryParameters GetParameters(FindQuerySpecification pQuerySpec, int maxResults)
        {
            // Mirrors the parameter values of the cached Execute. With spec from
            // CreateSpecification, Execute(spec, GetParameters(spec, n)) therefore matches
            // Execute(n), only with a fresh compilation.
            FindQueryParameters pParams = (FindQueryParameters)pQuerySpec.GetParameters();

            pParams.ObjTypeId = "";
            pParams.FolderId = "";
            pParams.MaxFolderLevel = 0;
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;

            return pParams;
        }

        /// <summary>Erzeugt QuerySpezifikation aus dieser Klasse.</summary>
        public FindQuerySpecification CreateSpecification()
        {
            // A new specification is built on each call, so editing a returned one does not alter
            // a compilation that is already cached.
            FindQuerySpecification pSpec = IceNetSdk.CreateFindQuerySpecification();
            pSpec.Name = "NumberOfBookingsPerVehicleModelProducer";
            pSpec.IsCount = false;
            pSpec.IsPaged = false;
            pSpec.IsDistinct = false;
            pSpec.ObjTypeName = "RaltaDor.ICR.Booking";
            // IsExactType false also counts bookings whose type derives from RaltaDor.ICR.Booking.
            pSpec.IsExactType = false;
            // A global range, no authorization check and an empty qualification list apply to all
            // bookings.
            pSpec.Range = FindRange.Global;
            pSpec.CheckAuthorization = false;
            pSpec.AuthorizationTarget = AuthorizedItemType.Object;
            pSpec.CheckQualifications.AddRange(new string[] {});
            pSpec.QualificationTarget = AuthorizedItemType.Object;
            // Producer starts at the booking, follows BookedVehicle in reverse and then
            // VehicleModel in reverse, and reads the Manufacturer attribute declared on
            // RaltaDor.ICR.Model from the object reached.
            pSpec.Fields.Add(new FindField());
            pSpec.Fields[0].Name = "Producer";
            pSpec.Fields[0].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            pSpec.Fields[0].AddSteps.Add(new FindAddStep());
            pSpec.Fields[0].AddSteps[0].RelTypeName = "RaltaDor.ICR.BookedVehicle";
            pSpec.Fields[0].AddSteps[0].RelDirection = RelDirection.Reverse;
            pSpec.Fields[0].AddSteps.Add(new FindAddStep());
            pSpec.Fields[0].AddSteps[1].RelTypeName = "RaltaDor.ICR.VehicleModel";
            pSpec.Fields[0].AddSteps[1].RelDirection = RelDirection.Reverse;
            pSpec.Fields[0].ItemType = FindItemType.Object;
            pSpec.Fields[0].FieldType = FindFieldType.Attribute;
            pSpec.Fields[0].AttrDefDeclTypeName = "RaltaDor.ICR.Model";
            pSpec.Fields[0].AttrDefName = "Manufacturer";
            pSpec.Fields[0].Qualifications = null;
            // Only this field has a GroupPriority, and field 1 is the only field with an
            // aggregation.
            pSpec.Fields[0].GroupPriority = 1;
            pSpec.Fields.Add(new FindField());
            // BookingCount applies Aggregation.Count to the booking's Name field, so no attribute
            // definition is given.
            pSpec.Fields[1].Name = "BookingCount";
            pSpec.Fields[1].ItemType = FindItemType.Object;
            pSpec.Fields[1].FieldType = FindFieldType.Name;
            pSpec.Fields[1].AttrDefDeclTypeName = "";
            pSpec.Fields[1].AttrDefName = "";
            pSpec.Fields[1].Qualifications = null;
            pSpec.Fields[1].Aggregation = Aggregation.Count;

            return pSpec;
        }

        /// <summary>Kompiliert die Query.</summary>
        private ICompiledQuery CompileQuery()
        {
            // Called only from the locked block of the cached Execute.
            FindQuerySpecification pSpec = CreateSpecification();
            return m_pRepository.CompileQuery(pSpec);
        }

        /// <summary>
        /// Static and never reset in this class, so every instance shares the first compiled query.
        /// </summary>
        private static ICompiledQuery s_pCompiledQuery = null;
        /// <summary>
        /// Lock object for the first compilation, shared by all instances.
        /// </summary>
        private static object         thisLock = new object();

        /// <summary>
        /// Set in the constructor and used for both compiling and executing.
        /// </summary>
        IDatabaseRepository m_pRepository;
    }
}
