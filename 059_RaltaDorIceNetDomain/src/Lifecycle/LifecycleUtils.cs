/*
 * Static helpers for the lifecycle domain. They read the current user and time from a repository,
 * look up display names and descriptions for states and lifecycles in the Lifecycle resource set,
 * list lifecycle objects from the configuration folder, and throw LifecycleException with an SR
 * message, a fixed numeric code and the message arguments. Resource keys are built from a prefix,
 * the name with dots replaced by underscores, and a suffix. Every Throw helper throws
 * unconditionally, so a call to one never returns normally.
 */
using System.Collections.Generic;
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle
{
    public static class LifecycleUtils
    {
        /// <summary>
        /// Pair of user name and timestamp returned by GetUpdateContext.
        /// </summary>
        public struct UpdateContext
        {
            public string UserName;
            public DateTime Timestamp;
        }

        /// <summary>
        /// When the repository is an IDatabaseRepository, its own update context supplies both
        /// values. Any other repository gets a fixed user name string and DateTime.UtcNow.
        /// </summary>
        public static UpdateContext GetUpdateContext(IRepository pRepository)
        {
            UpdateContext octUpdateCtx = new UpdateContext();

            IDatabaseRepository? octDatabaseRepository = pRepository as IDatabaseRepository;
            if (octDatabaseRepository != null)
            {
                octUpdateCtx.UserName = octDatabaseRepository.UpdateContext.UserName;
                octUpdateCtx.Timestamp = octDatabaseRepository.UpdateContext.Timestamp;
            }
            else
            {
                octUpdateCtx.UserName = "N/N";
                octUpdateCtx.Timestamp = DateTime.UtcNow;
            }
            return octUpdateCtx;
        }

        /// <summary>
        /// Example: stateName "Doc.Draft" gives the key "LifecycleState_Doc_Draft_DisplayName", and
        /// stateName itself is passed as the last argument to GetResourceText. A null stateName
        /// throws NullReferenceException at Replace.
        /// </summary>
        public static string GetStateDisplayName(string stateName)
        {
            return TextUtils.GetResourceText("Lifecycle", "LifecycleState_" + stateName.Replace('.', '_') + "_DisplayName", stateName);
        }

        public static string GetLifecycleDisplayName(string lifecycleName)
        {
            return TextUtils.GetResourceText("Lifecycle", "Lifecycle_" + lifecycleName.Replace('.', '_') + "_DisplayName", lifecycleName);
        }

        /// <summary>
        /// Builds the same key as GetStateDisplayName, but from pState.Name.
        /// </summary>
        public static string GetDisplayName(IState pState)
        {
            return TextUtils.GetResourceText("Lifecycle", "LifecycleState_" + pState.Name.Replace('.', '_') + "_DisplayName", pState.Name);
        }

        /// <summary>
        /// Delegates to GetStateDescription, so the key matches the one LifecycleState.Description
        /// uses.
        /// </summary>
        public static string GetDescription(IState pState)
        {
            return GetStateDescription(pState.Name, pState.Description);
        }

        public static string GetStateDescription(string stateName, string defaultDescription)
        {
            return TextUtils.GetResourceText("Lifecycle", "LifecycleState_" + stateName.Replace('.', '_') + "_Description", defaultDescription);
        }

        /// <summary>
        /// Builds the same key as GetLifecycleDisplayName, but from pLifecycle.Name.
        /// </summary>
        public static string GetDisplayName(ILifecycle pLifecycle)
        {
            return TextUtils.GetResourceText("Lifecycle", "Lifecycle_" + pLifecycle.Name.Replace('.', '_') + "_DisplayName", pLifecycle.Name);
        }

        /// <summary>
        /// Delegates to GetLifecycleDescription, so the key matches the one
        /// LifecycleDefinition.Description uses.
        /// </summary>
        public static string GetDescription(ILifecycle pLifecycle)
        {
            return GetLifecycleDescription(pLifecycle.Name, pLifecycle.Description);
        }

        /// <summary>
        /// Example: lifecycleName "Doc.Flow" gives the key "Lifecycle_Doc_Flow_Description", with
        /// defaultDescription passed as the last argument.
        /// </summary>
        public static string GetLifecycleDescription(string lifecycleName, string defaultDescription)
        {
            return TextUtils.GetResourceText("Lifecycle", "Lifecycle_" + lifecycleName.Replace('.', '_') + "_Description", defaultDescription);
        }

        /// <summary>
        /// Reads the folder key from LifecycleConfig's per-repository settings, as
        /// LifecycleDefinitionConfig.Load does, and converts each object of the lifecycle type
        /// found there to ILifecycle through Cast.
        /// </summary>
        public static ILifecycle[] LifecycleGetList(IRepository pRepository)
        {
            IObject[] octLifecycles = pRepository.GetFolderByKey(RepositoryConfigBase<LifecycleConfig>.Settings[pRepository].ConfigurationFolderKey).GetObjects(pRepository.GetObjTypeByName("IceNet.Lifecycle.Lifecycle"), true, 0);

            List<ILifecycle> oltLifecycles = new List<ILifecycle>();
            foreach (IObject obtLifecycle in octLifecycles)
            {
                oltLifecycles.Add(obtLifecycle.Cast<ILifecycle>());
            }

            return oltLifecycles.ToArray();
        }

        #region Exceptions

        /// <summary>
        /// Each helper passes the same values to SR for the message and again as a string array,
        /// together with a code that differs between helpers. The return type is void, but the
        /// helper never returns.
        /// </summary>
        public static void ThrowLifecycleStateAlreadyExists(Exception innerException, string lifecycleName, string stateName)
        {
            throw new LifecycleException(SR.E_Lifecycle_LifecycleStateAlreadyExists(lifecycleName, stateName), innerException, 7320, new string[] { lifecycleName, stateName });
        }

        /// <summary>
        /// innerException is nullable here, so this helper can be called without a caught
        /// exception.
        /// </summary>
        public static void ThrowLifecycleStateIncompatibleObjType(Exception? innerException, string objTypeName)
        {
            throw new LifecycleException(SR.E_Lifecycle_LifecycleStateIncompatibleObjType(objTypeName), innerException, 7321, new string[] { objTypeName });
        }

        public static void ThrowLifecycleTransitionTargetStateNotFound(Exception innerException, string transitionId)
        {
            throw new LifecycleException(SR.E_Lifecycle_LifecycleTransitionTargetStateNotFound(transitionId), innerException, 7324, new string[] { transitionId });
        }

        public static void ThrowLifecycleableHasNoStateAssigned(Exception innerException, string objectId, string objectName, string objectTypeName)
        {
            throw new LifecycleException(SR.E_Lifecycle_LifecycleableHasNoStateAssigned(objectId, objectName, objectTypeName), innerException, 7340, new string[] { objectId, objectName, objectTypeName });
        }

        /// <summary>
        /// innerException is nullable here, so this helper can be called when no exception was
        /// caught.
        /// </summary>
        public static void ThrowPromoteNoTransitionBetweenStates(Exception? innerException, string lifecycleName, string sourceStateName, string targetStateName)
        {
            throw new LifecycleException(SR.E_Lifecycle_PromoteNoTransitionBetweenStates(lifecycleName, sourceStateName, targetStateName), innerException, 7360, new string[] { lifecycleName, sourceStateName, targetStateName });
        }

        public static void ThrowPromoteMultipleTransitionsBetweenStates(Exception innerException, string lifecycleName, string sourceStateName, string targetStateName)
        {
            throw new LifecycleException(SR.E_Lifecycle_PromoteMultipleTransitionsBetweenStates(lifecycleName, sourceStateName, targetStateName), innerException, 7361, new string[] { lifecycleName, sourceStateName, targetStateName });
        }

        public static void ThrowPromoteTransitionRequirementFailed(Exception innerException, string requirementId, string requirementName, string objectId, string objectName)
        {
            throw new LifecycleException(SR.E_Lifecycle_PromoteTransitionRequirementFailed(requirementId, requirementName, objectId, objectName), innerException, 7362, new string[] { requirementId, requirementName });
        }

        public static void ThrowLifecycleActionDoesNotImplementExecutePromote(Exception innerException, string actionId, string actionName)
        {
            throw new LifecycleException(SR.E_Lifecycle_LifecycleActionDoesNotImplementExecutePromote(actionId, actionName), innerException, 7341, new string[] { actionId, actionName });
        }

        public static void ThrowTransitionRequirementDoesNotImplementExecuteVerify(Exception innerException, string requirementId, string requirementName)
        {
            throw new LifecycleException(SR.E_Lifecycle_TransitionRequirementDoesNotImplementExecuteVerify(requirementId, requirementName), innerException, 7342, new string[] { requirementId, requirementName });
        }

        public static void ThrowLifecycleTransitionAlreadyExists(Exception innerException, string lifecycleName, string sourceStateName, string targetStateName)
        {
            throw new LifecycleException(SR.E_Lifecycle_LifecycleTransitionAlreadyExists(lifecycleName, sourceStateName, targetStateName), innerException, 7323, new string[] { lifecycleName, sourceStateName, targetStateName });
        }

        public static void ThrowLifecycleStatesNotOfSameLifecycle(Exception innerException, string sourceStateId, string sourceStateName, string targetStateId, string targetStateName)
        {
            throw new LifecycleException(SR.E_Lifecycle_LifecycleStatesNotOfSameLifecycle(sourceStateId, sourceStateName, targetStateId, targetStateName), innerException, 7322, new string[] { sourceStateId, sourceStateName, targetStateId, targetStateName });
        }

        #endregion
    }
}
