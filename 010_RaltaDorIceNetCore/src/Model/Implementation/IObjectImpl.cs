using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.Core.Model.Implementation;

public interface IObjectImpl : IObject
{
    /// <summary>
    /// EventArgs here is a type parameter, not System.EventArgs. Any type fits, as long as
    /// EventImpl implements ICustomObjectEventImpl of that same type.
    /// </summary>
    void TriggerEvent<EventImpl, EventArgs>(EventArgs args, ObjectEventOrder order) where EventImpl : ICustomObjectEventImpl<EventArgs>;
}

public interface IObjectImplFactory
{
    IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl);
}

public interface IRepositoryFactory
{
    IRepository CreateRepository();
}

public interface ICustomObjectEventImpl<EventArgs> : IObjectEventImpl
{
    void Execute(EventArgs args);
}

/// <summary>
/// A marker interface with no members. All the event interfaces below derive from it.
/// </summary>
public interface IObjectEventImpl { }

/// <summary>
/// Because it is an ICustomObjectEventImpl&lt;FileCheckinEventArgs&gt;, it qualifies as EventImpl
/// for TriggerEvent with FileCheckinEventArgs.
/// </summary>
public interface IFileCheckinEventImpl : ICustomObjectEventImpl<FileCheckinEventArgs> { }

public interface IObjectEventCreateImpl : IObjectEventImpl { void AfterCreate(); }

public interface IObjectEventCopyImpl : IObjectEventImpl { void AfterCopy(IObject pOriginal); }

public interface IObjectEventMoveImpl : IObjectEventImpl { void AfterMove(IFolder pPreviousFolder); }

public interface IObjectEventDestroyImpl : IObjectEventImpl { void BeforeDestroy(); }

public interface IObjectEventUpdateImpl : IObjectEventImpl
{
    void BeforeUpdate(string name, string description);
    void AfterAttrValueUpdate(AttrValueUpdate[] aUpdates);
}

/// <summary>FifoOrder runs event implementations in registry order, LifoOrder last to first.</summary>
public enum ObjectEventOrder
{
    FifoOrder = 0,
    LifoOrder = 1,
}

public delegate void RequestImplAssembliesEventHandler(object pSender, RequestImplAssembliesEventArgs pArgs);

public delegate void RequestImplFactoriesEventHandler(object pSender, RequestImplFactoriesEventArgs pArgs);
