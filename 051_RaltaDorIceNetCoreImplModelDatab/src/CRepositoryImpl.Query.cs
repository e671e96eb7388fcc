/*
 * Query support for the aqdjtv repository. It compiles and runs query specifications through
 * m_database, passing the repository itself as context, and provides factories for folder and file
 * queries. ExecuteQuery with a specification compiles it and then runs the compiled form, so each
 * such call compiles again.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    partial class aqdjtv
    {
        #region query optimization

        /// <summary>
        /// Compilation is delegated to the database with this repository as the first argument,
        /// under the same exception translation as the other database calls.
        /// </summary>
        public ICompiledQuery CompileQuery(IQuerySpecification pQuerySpec)
        {
            ICompiledQuery result = null;
            try
            {
                result = m_database.CompileQuery(this, pQuerySpec);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            return result;
        }

        public IQueryResult ExecuteQuery(ICompiledQuery pQuery, IQueryParameters pParameters)
        {
            IQueryResult result = null;
            try
            {
                result = m_database.ExecuteQuery(this, pQuery, pParameters);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            return result;
        }

        public IQueryResult ExecuteQuery(IQuerySpecification pQuerySpec, IQueryParameters pParameters)
        {
            IQueryResult result = null;
            try
            {
                // The compiled query is not kept. A caller that runs one specification many times
                // can call CompileQuery once and pass the result to the other overload.
                var pCompiledQuery = CompileQuery(pQuerySpec);

                result = ExecuteQuery(pCompiledQuery, pParameters);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
            return result;
        }

        /// <summary>
        /// Created once per repository instance by the property initializer and never replaced,
        /// since the property has only a getter.
        /// </summary>
        public SchemaInfo SchemaInfo { get; } = new SchemaInfo();

        /// <summary>
        /// The folder query is built without a repository; the file query is bound to this
        /// repository and to the given folder query.
        /// </summary>
        public IFolderQuery CreateFolderQuery()
        {
            return new CoreImpl.Base.FolderQuery();
        }

        public IFileQuery CreateFileQuery(IFolderQuery pFolderQuery)
        {
            return new CoreImpl.Base.FileQuery(this, pFolderQuery);
        }

        #endregion
    }
}
