/*
 * Worker configuration record: id, name, description and a string notification interval with its
 * Assigned flag.
 */
using System;
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
    public class WorkerConfigAttributeSet
    {
        public String Id;
        public String Name;
        public String Description;
        public String? NotificationInterval;
        public Boolean IsNotificationIntervalAssigned;
    }
}
