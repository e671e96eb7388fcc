/*
 * Declares a serializable enumeration of three interface kinds, numbered explicitly so stored
 * values stay fixed.
 */
using System;
using System.Xml.Serialization;
using RaltaDor.IceNet.Core.Helpers;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    [Serializable()]
    public enum BoInterfaceType
    {
        BusinessObject = 0,
        Query = 1,
        AddtionalClass = 2
    }
}
