/*
 * Keeps an in-memory copy of one lifecycle state. It holds the id, name, description, the owning
 * LifecycleDefinition, the state's object type name, flags for membership in the initial and
 * terminal state types, and lists of incoming and outgoing LifecycleTransition objects. The
 * constructor fills everything except the transition lists, which start empty and are filled by
 * LifecycleDefinition's constructor once all states exist. The setters are private, so after
 * construction only the transition lists can change, through the lists the properties return.
 */
using System.Collections.Generic;
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Lifecycle.Cached
{
    public class LifecycleState
    {
        #region Constructors

        /// <summary>
        /// Internal, so only this assembly creates states. LifecycleDefinition passes itself as
        /// pLifecycle while its own constructor is still running.
        /// </summary>
        internal LifecycleState(IState pState, LifecycleDefinition pLifecycle, IRepository pRepository)
        {
            _id = pState.Id;
            _name = pState.Name;
            _description = pState.Description;

            Lifecycle = pLifecycle;
            TypeName = pState.ObjType.Name;
            // The two flags are computed independently with IsOf against types looked up by name,
            // so one does not exclude the other.
            IsInitial = pState.IsOf(pRepository.GetObjTypeByName("IceNet.Lifecycle.InitialState"));
            IsTerminal = pState.IsOf(pRepository.GetObjTypeByName("IceNet.Lifecycle.TerminalState"));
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

        /// <summary>
        /// Not cached: each read calls LifecycleUtils, which builds the resource key from Name
        /// again.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return LifecycleUtils.GetStateDisplayName(Name);
            }
        }

        /// <summary>
        /// Each read looks up the description resource keyed on Name, passing the stored
        /// description along to LifecycleUtils.
        /// </summary>
        public string Description
        {
            get
            {
                return LifecycleUtils.GetStateDescription(Name, _description);
            }
        }

        public LifecycleDefinition Lifecycle
        {
            get
            {
                return _lifecycle;
            }
            private set
            {
                _lifecycle = value;
            }
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }
            private set
            {
                _typeName = value;
            }
        }

        /// <summary>
        /// Returns the live backing list, so adding to it changes this state. LifecycleDefinition
        /// fills it when it links transitions.
        /// </summary>
        public IList<LifecycleTransition> TransitionsIn
        {
            get
            {
                return _transitionsIn;
            }
        }

        public IList<LifecycleTransition> TransitionsOut
        {
            get
            {
                return _transitionsOut;
            }
        }

        public bool IsInitial
        {
            get
            {
                return _isInitial;
            }
            private set
            {
                _isInitial = value;
            }
        }

        public bool IsTerminal
        {
            get
            {
                return _isTerminal;
            }
            private set
            {
                _isTerminal = value;
            }
        }

        #endregion

        #region Fields

        private string? _id;
        private string _name;
        private string _description;

        private LifecycleDefinition _lifecycle;
        private string _typeName;

        private List<LifecycleTransition> _transitionsIn = new List<LifecycleTransition>();
        private List<LifecycleTransition> _transitionsOut = new List<LifecycleTransition>();

        private bool _isInitial;
        private bool _isTerminal;

        #endregion
    }
}
