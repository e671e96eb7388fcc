/*
 * Worker status record: id, name, description, and a LastActive time with its Assigned flag.
 */
using System;
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
    public class WorkerStatusAttributeSet
    {
        public String Id;
        public String Name;
        public String Description;
        public DateTime LastActive;
        public Boolean IsLastActiveAssigned;
    }
}
