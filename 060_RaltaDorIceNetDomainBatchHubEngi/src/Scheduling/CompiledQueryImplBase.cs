/*
 * Base class for the compiled queries here: it declares the Execute and GetParameters contract and
 * supplies the ID parsing each Execute runs first.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling
{
    public abstract class CompiledQueryImplBase : ICompiledQueryImpl, ICompiledQuery
    {
        public delegate void ThrowIdNotFound( Exception ex, string id );

        /// <summary>
        /// On a parse failure, dThrow receives a null exception and the raw ID; if dThrow returns
        /// instead of throwing, the method returns 0, the value TryParse leaves in id2.
        /// </summary>
        public static int CheckedConvertIdToInt(string id, ThrowIdNotFound dThrow)
        {
            if(!TryConvertIdToInt(id, out var id2))
            {
                dThrow(null, id);
            }
            return id2;
        }

        /// <summary>
        /// Only a leading sign is allowed: "42" and "-7" parse, while " 42", "4,2", "42.0", null
        /// and values beyond Int32's range fail.
        /// </summary>
        const NumberStyles c_integerExact =
            NumberStyles.AllowLeadingSign;

        public static bool TryConvertIdToInt(string id, out Int32 id2)
        {
            return Int32.TryParse(id, c_integerExact, CultureInfo.InvariantCulture, out id2);
        }

        public abstract IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters);

        public abstract IQueryParameters GetParameters();
    }
}
