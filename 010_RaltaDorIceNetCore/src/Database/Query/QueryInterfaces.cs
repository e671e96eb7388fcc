using System.Data;
using System.Data.Common;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Core.Database.Query;

public interface IQuerySpecification
{
    IQueryParameters GetParameters();
}

public interface IQuerySpecificationImpl : IQuerySpecification
{
    /// <summary>
    /// Compiling needs the repository; running the result needs it again, plus a connection and a
    /// command factory, through ICompiledQueryImpl.Execute.
    /// </summary>
    ICompiledQuery Compile(IDatabaseRepository pRepository);
}

public interface IQueryParameters { }

public interface IQueryResult { }

public interface ICompiledQuery
{
    IQueryParameters GetParameters();
}

public interface ICompiledQueryImpl : ICompiledQuery
{
    IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters);
}

public interface ICommandFactory
{
    IDbCommand CreateCommand(IDbConnection pConnection);
    DbParameter AddInputParameter(IDbCommand pCommand, string name, ParameterType type, int size, object value);
    DbParameter AddOutputParameter(IDbCommand pCommand, string name, ParameterType type, int size);
    DbParameter AddOutputCursorParameter(IDbCommand pCommand, string name);
    double ReadDouble(IDataReader pReader, int index);
    /// <summary>
    /// Two overloads: string sets carry a ParameterType and case sensitivity, int sets carry
    /// neither; both take the query name first.
    /// </summary>
    DbParameter AddInputSetParameter(string queryName, IDbCommand pCommand, string name, ParameterType type, bool isCaseSensitive, string[] values);
    DbParameter AddInputSetParameter(string queryName, IDbCommand pCommand, string name, int[] values);
    string BuildLikeParameterValue(string pattern);
    void AppendClob(IDataReader pReader, int index, string data);
    string ReadClob(IDataReader pReader, int index);
    void RegisterInfoMessageHandler(IDbConnection pConnection, System.EventHandler<RaltaDor.IceNet.Core.Runtime.MessageEventArgs> dHandler);
}
