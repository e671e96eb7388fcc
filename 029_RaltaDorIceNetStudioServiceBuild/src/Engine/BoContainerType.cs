/*
 * Container kinds a BoDataType can have; FindBoSubDataType treats Dictionary specially.
 */
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    [Serializable]
    public enum BoContainerType
    {
        None,
        List,
        Array,
        Dictionary
    }
}
