namespace RaltaDor.IceNet.Core.Model;

/// <summary>
/// Object events a business-object implementation handles (the IObjectEvent*Impl interfaces of
/// Core.Model.Implementation), as flags; the BO builder reads them from ObjType/@Events by name.
/// </summary>
[Flags]
public enum ObjectEvent
{
    None = 0,
    Create = 1,
    Copy = 2,
    Move = 4,
    Destroy = 8,
    Update = 16,
}
