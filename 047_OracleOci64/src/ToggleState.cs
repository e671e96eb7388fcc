
/*
 * Two-valued on/off flag; Off is 0 and On is 1.
 */
namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;
public enum ToggleState
{
    Off = 0,
    On = 1
}
