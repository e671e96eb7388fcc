/*
 * Named mail frequencies; with no explicit values, Never is 0 and Immediately is 5.
 */
namespace RaltaDor.IceNet.Domain.Subscription {
    
    public enum MailProfile {
        Never,
        Week,
        Day,
        TwiceDay,
        ThreeDay,
        Immediately
    }

}
