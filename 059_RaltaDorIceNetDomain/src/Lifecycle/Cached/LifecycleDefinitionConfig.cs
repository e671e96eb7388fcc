/*
 * Caches, per repository, every lifecycle definition found in the lifecycle configuration folder,
 * plus dictionaries of all their states and transitions keyed by id. Load builds the
 * LifecycleDefinition objects first and then indexes their states and outgoing transitions, so the
 * dictionaries rely on the definitions being linked already. GetStateById and GetLifecycleById
 * read this cache and throw when an id is null or unknown. TryGetShortestPath searches depth first
 * along outgoing transitions for the route with the fewest transitions between two cached states.
 */
using System.Collections.Generic;
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.Cached
{
    public class LifecycleDefinitionConfig : RepositoryConfigBase<LifecycleDefinitionConfig>
    {
        #region Properties

        public IList<LifecycleDefinition> Lifecycles
        {
            get
            {
                return _lifecycles;
            }
        }

        public IDictionary<string, LifecycleState> States
        {
            get
            {
                return _states;
            }
        }

        public IDictionary<string, LifecycleTransition> Transitions
        {
            get
            {
                return _transitions;
            }
        }

        #endregion

        #region Overrides

        protected override void Load(IRepository pRepository)
        {
            List<IFolder> oltLifecycleFolders = new List<IFolder>();

            IFolder? octLifecycleFolder;
            // The folder key comes from LifecycleConfig's per-repository settings. When no folder
            // has that key, the list stays empty and nothing is loaded.
            if (pRepository.TryGetFolderByKey(RepositoryConfigBase<LifecycleConfig>.Settings[pRepository].ConfigurationFolderKey, out octLifecycleFolder) == true)
            {
                oltLifecycleFolders.Add(octLifecycleFolder);
            }

            // Collect lifecycles
            foreach (IFolder obtLifecycleFolder in oltLifecycleFolders)
            {
                // Each lifecycle object returned from the folder becomes a LifecycleDefinition,
                // whose constructor also links its states and transitions.
                foreach (ILifecycle obtLifecycle in obtLifecycleFolder.Get<ILifecycle>("IceNet.Lifecycle.Lifecycle", true, 0))
                {
                    Lifecycles.Add(new LifecycleDefinition(obtLifecycle, pRepository));
                }
            }

            // Collect states & transitions
            foreach (LifecycleDefinition oltLifecycle in Lifecycles)
            {
                foreach (LifecycleState olsState in oltLifecycle.States)
                {
                    // Dictionary.Add throws ArgumentException on a duplicate key, so a state id
                    // that appears twice stops the load.
                    States.Add(olsState.Id, olsState);
                    // Only outgoing lists are indexed. Each transition sits in exactly one state's
                    // TransitionsOut, so also indexing TransitionsIn would add every id twice and
                    // throw.
                    foreach (LifecycleTransition oltLifecycleTransition in olsState.TransitionsOut)
                    {
                        Transitions.Add(oltLifecycleTransition.Id, oltLifecycleTransition);
                    }
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// A null id throws ArgumentNullException, and an unknown id throws ApplicationException;
        /// the method never returns null.
        /// </summary>
        public LifecycleState GetStateById(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }

            LifecycleState? olsState;
            if (_states.TryGetValue(id, out olsState) == false)
            {
                throw new ApplicationException(String.Format("LifecycleState [ID={0}] not found in cache.", id));
            }

            return olsState;
        }

        /// <summary>
        /// Linear scan of Lifecycles that returns the first definition with a matching Id, and
        /// throws ApplicationException when none matches.
        /// </summary>
        public LifecycleDefinition GetLifecycleById(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }

            foreach (LifecycleDefinition oltLifecycle in Lifecycles)
            {
                if (oltLifecycle.Id == id)
                {
                    return oltLifecycle;
                }
            }

            throw new ApplicationException(String.Format("Lifecycle [ID={0}] not found in cache.", id));
        }

        /// <returns>
        /// FALSE if no shortest path could be found, TRUE if 0..n transitions are in the shortest path.
        /// In the case that this method returns TRUE and 0 transitions are in the shortest path start and destination are the same.
        /// </returns>
        public bool TryGetShortestPath(LifecycleState start, LifecycleState destination, out List<LifecycleTransition> ltShortestPath)
        {
            // The out list is always a new list, which stays empty unless a path is found.
            ltShortestPath = new List<LifecycleTransition>();

            // Reference comparison: start and destination must be the same cached instance for the
            // zero-transition case. Distinct objects with equal ids do not match.
            if (object.ReferenceEquals(start, destination) == true)
            {
                return true;
            }

            List<LifecycleTransition> tempPath = new List<LifecycleTransition>();
            HashSet<LifecycleState> visited = new HashSet<LifecycleState>();
            RecursiveGetDynamicPath(start, destination, ltShortestPath, tempPath, visited);

            // RecursiveGetDynamicPath writes to ltShortestPath only on reaching the destination. A
            // non-empty list therefore means at least one route exists.
            return ltShortestPath.Count > 0;
        }

        /// <summary>
        /// Depth-first search over simple paths. visited holds only the states on the current path,
        /// so a state can be entered again through another route, and every complete route found
        /// replaces ltShortestPath when it is shorter. For example, with A→B→D and A→C→E→D both
        /// routes are explored and the two-transition route is kept.
        /// </summary>
        private void RecursiveGetDynamicPath(LifecycleState start, LifecycleState end, List<LifecycleTransition> ltShortestPath, List<LifecycleTransition> ltCurrentPath, HashSet<LifecycleState> visited)
        {
            visited.Add(start);

            if (object.ReferenceEquals(start, end) == true)
            {
                // Only a strictly shorter route replaces the stored one. Among routes of equal
                // length, the first one found in TransitionsOut order wins.
                if ((ltShortestPath.Count == 0) || (ltCurrentPath.Count < ltShortestPath.Count))
                {
                    ltShortestPath.Clear();
                    ltShortestPath.AddRange(ltCurrentPath);
                }
            }
            else
            {
                foreach (LifecycleTransition oltTransition in start.TransitionsOut)
                {
                    LifecycleState olsEdgeState = oltTransition.StateTo;

                    // Skipping states already on the current path keeps the recursion from looping
                    // in a cyclic graph.
                    if (visited.Contains(olsEdgeState) == false)
                    {
                        ltCurrentPath.Add(oltTransition);
                        RecursiveGetDynamicPath(olsEdgeState, end, ltShortestPath, ltCurrentPath, visited);
                        // Backtracking: removing the transition just added restores the shared
                        // ltCurrentPath before the next sibling is tried.
                        ltCurrentPath.RemoveAt(ltCurrentPath.Count - 1);
                    }
                }
            }

            // Removing start on the way back lets other branches pass through this state.
            visited.Remove(start);
        }

        #endregion

        #region Fields

        private List<LifecycleDefinition> _lifecycles = new List<LifecycleDefinition>();

        private Dictionary<string, LifecycleState> _states = new Dictionary<string, LifecycleState>();

        private Dictionary<string, LifecycleTransition> _transitions = new Dictionary<string, LifecycleTransition>();
        #endregion
    }
}
