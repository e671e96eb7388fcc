/*
 * One row of a queue's scheduling timeslot table: day, start and end as strings, each paired with
 * an Is...Assigned flag, plus any extra attribute values.
 */
using RaltaDor.IceNet.Core.Model;
using System;
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
    public class QueueConfigTableAttributeRow
    {
        public String? SchedulingTimeslotDay;
        public Boolean IsSchedulingTimeslotDayAssigned;
        public String? SchedulingTimeslotStart;
        public Boolean IsSchedulingTimeslotStartAssigned;
        public String? SchedulingTimeslotEnd;
        public Boolean IsSchedulingTimeslotEndAssigned;
        public AttrValue[]? AdditionalAttributes;
    }
}
