/*
 * Keeps an in-memory copy of one lifecycle read from the repository: its id, name and description,
 * and a list of LifecycleState objects linked by LifecycleTransition objects. The constructor
 * works in two passes. It first wraps every state, then walks each state's outgoing transitions
 * and attaches each one to both its source's TransitionsOut and its target's TransitionsIn. The
 * second pass needs every state already wrapped, because a transition's target can come later in
 * the list than its source. DisplayName and Description are resolved through LifecycleUtils
 * resource lookups keyed by Name.
 */
using System.Collections.Generic;
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Lifecycle.Cached
{
    public class LifecycleDefinition
    {
        #region Constructors

        internal LifecycleDefinition(ILifecycle pLifecycle, IRepository pRepository)
        {
            _id = pLifecycle.Id;
            _name = pLifecycle.Name;
            _description = pLifecycle.Description;

            IState[] octStates = pLifecycle.LifecycleStates;

            // copy states
            foreach (IState octState in octStates)
            {
                _states.Add(new LifecycleState(octState, this, pRepository));
            }

            // link outgoing/incoming
            foreach (IState octState in octStates)
            {
                foreach (ITransition octTransition in octState.TransitionFromStateReverse)
                {
                    IState octToState = octTransition.TransitionToState;

                    // The source is the state being walked, which the first pass added from the
                    // same array, so it is found without a check.
                    LifecycleState oltFromState = _states.Find(przIgnoredParam => przIgnoredParam.Id == octState.Id);

                    // A target that is not among this lifecycle's states is missing from _states,
                    // and the constructor throws ApplicationException naming the transition id and
                    // the target id.
                    LifecycleState? oltToState = _states.Find(przIgnoredParam => przIgnoredParam.Id == octToState.Id);
                    if (oltToState == null)
                    {
                        throw new ApplicationException(String.Format("Transition [ID={0}] target state [ID={1}] not found in cache.", octTransition.Id, octToState.Id));
                    }

                    LifecycleTransition oltLifecycleTransition = new LifecycleTransition(octTransition, oltFromState, oltToState);
                    oltFromState.TransitionsOut.Add(oltLifecycleTransition);
                    // Registering the transition on both ends lets callers walk the graph in
                    // either direction.
                    oltToState.TransitionsIn.Add(oltLifecycleTransition);
                }
            }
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

        public string DisplayName
        {
            get
            {
                return LifecycleUtils.GetLifecycleDisplayName(Name);
            }
        }

        public string Description
        {
            get
            {
                return LifecycleUtils.GetLifecycleDescription(Name, _description);
            }
        }

        public IList<LifecycleState> States
        {
            get
            {
                return _states;
            }
        }

        #endregion

        #region Fields

        private string _id;
        private string _name;
        private string _description;

        private List<LifecycleState> _states = new List<LifecycleState>();

        #endregion
    }
}
