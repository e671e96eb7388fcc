/*
 * Lets a container expose its child StoredObject entries as a mutable list.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

public interface IChildContainer
{
    List<StoredObject> Children { get; }
}
