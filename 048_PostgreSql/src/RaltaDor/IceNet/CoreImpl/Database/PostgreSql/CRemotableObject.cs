using System;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// <summary>
/// Base of the driver objects handed out by reference (the transaction context).
/// </summary>
public abstract class CRemotableObject : MarshalByRefObject
{
}
