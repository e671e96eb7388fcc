/*
 * Plain field container with Id, Name, Description and ProgramName strings plus the
 * IsProgramNameAssigned flag, with no logic.
 */
namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects
{
    public class TransitionProgramRequirementAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
        public string ProgramName;
        public bool IsProgramNameAssigned;
    }
}
