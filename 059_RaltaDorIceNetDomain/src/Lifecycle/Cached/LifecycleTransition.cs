/*
 * Keeps an in-memory copy of one transition: its id, name and description from the repository
 * object, plus references to the cached source and target LifecycleState objects. All fields are
 * private and exposed only through getters, so a transition does not change after construction.
 * LifecycleDefinition creates each one and adds it to the source's TransitionsOut and the target's
 * TransitionsIn.
 */
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Lifecycle.Cached
{
    public class LifecycleTransition
    {
        #region Constructors

        /// <summary>
        /// The states passed in must be the cached instances, because the shortest-path search in
        /// LifecycleDefinitionConfig compares states by reference.
        /// </summary>
        internal LifecycleTransition(ITransition pTransition, LifecycleState pStateFrom, LifecycleState pStateTo)
        {
            _id = pTransition.Id;
            _name = pTransition.Name;
            _description = pTransition.Description;

            _stateFrom = pStateFrom;
            _stateTo = pStateTo;
        }

        #endregion

        #region Properties

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        public LifecycleState StateFrom
        {
            get
            {
                return _stateFrom;
            }
        }

        public LifecycleState StateTo
        {
            get
            {
                return _stateTo;
            }
        }

        #endregion

        #region Fields

        private string _id;
        private string _name;
        private string _description;

        private LifecycleState _stateFrom;
        private LifecycleState _stateTo;

        #endregion
    }
}
