/*
 * Plain struct linking a relationship type id to an object type id with a Direction.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Database.Implementation;

public struct ArcTypeRecord
{
    public string RelTypeId;
    public string ObjTypeId;
    public Direction Direction;
}
