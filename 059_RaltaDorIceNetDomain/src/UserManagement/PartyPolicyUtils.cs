using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.UserManagement
{
    /// <summary>
    /// Manipulates party policy names. Party policies are named "Party.[<i>party-name</i>].[<i>context</i>]" where
    /// square brackets mean optional and the text of <i>party-name</i> has been encoded to comply with the standard
    /// policy name rules: see <see cref="PartyPolicyUtils.EncodePartyName"/> and <see cref="PartyPolicyUtils.DecodePartyName"/> for details.
    /// For example, for party "Team1.Section One" the policy name will be "Party.Team1_2ESection_20One".
    /// </summary>
    public static class PartyPolicyUtils
    {
        #region Private constants and fields

        /// <summary>
        /// Every party policy name starts with this prefix, and IsPartyPolicyName relies on it
        /// alone to recognise the name form.
        /// </summary>
        private static readonly string PartyPolicyNamePrefix = "Party.";
        /// <summary>
        /// Prefix given to large policies renamed for deferred deletion. It lacks "Party.", so such
        /// policies no longer match IsPartyPolicyName or any party lookup.
        /// </summary>
        private static readonly string PartyPolicyDeleteNamePrefix = "Delete.";
        /// <summary>
        /// All party policies live in this policy class. IsPartyPolicy requires both the name
        /// prefix and membership of this class.
        /// </summary>
        private static readonly string PartyPoliciesClassName = "PartyPolicies";
        private static readonly string PartyPoliciesClassPath = "Party Policies";
        private static readonly string PartyPoliciesClassDescription = "Policy class collecting all party policies";
        /// <summary>
        /// The dot separates prefix, encoded party name and context. Encoding escapes every dot in
        /// the party name, so the first dot after the prefix always ends the party part.
        /// </summary>
        private static readonly char[] PartyContextSeparatorArr = new[] { '.' };

        /// <summary>
        /// Logger for this class.
        /// </summary>
        private static readonly ILogger s_log = LoggingUtils.GetLogger("ic.dm.um");

        /// <summary>
        /// Policies with more objects than this are not destroyed inside the caller's transaction
        /// but renamed and deleted in a post-commit transaction.
        /// </summary>
        internal const int MaxPolicyObjectsForTransientPolicy = 1000;

        #endregion

        #region Manipulation of party policy names

        /// <summary>
        /// Encodes a party name to comply with the standard policy name rules. Allowed characters are
        /// the letters a-z as well as A-Z and the numbers 0-9. Any other characters
        /// within <paramref name="partyName"/> are escaped: _xx, where xx is the hexadecimal unicode value, e.g. underscore
        /// escaped as _5F.
        /// </summary>
        /// <param name="partyName">Party name to encode</param>
        /// <returns>Encoded name</returns>
        /// <exception cref="ArgumentNullException">partyName</exception>
        internal static string EncodePartyName(string partyName)
        {
            ExceptionUtils.CheckParamNotNull("partyName", partyName);

            StringBuilder retval = new StringBuilder();
            foreach (char c in partyName)
            {
                // Only ASCII letters and digits pass through unchanged. Dots and underscores are
                // always escaped, which keeps the separator and the escape marker unambiguous.
                if (IsAllowedInPolicyNames(c))
                {
                    retval.Append(c);
                }
                else
                {
                    // Uses at least two uppercase hex digits, e.g. '.' (0x2E) becomes "_2E" and '
                    // ' becomes "_20". A char above 0xFF produces more than two digits, and
                    // DecodePartyName reads back exactly two.
                    retval.Append('_').AppendFormat("{0:X2}", (int)c);
                }
            }
            return retval.ToString();
        }

        internal static bool IsAllowedInPolicyNames(char c)
        {
            return (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c >= '0' && c <= '9');           
        }

        internal static bool IsHexDigit(char c)
        {
            return (c >= 'a' && c <= 'f' || c >= 'A' && c <= 'F' || c >= '0' && c <= '9');
        }

        internal static int UnhexChar(char c)
        {
            // Assumes a valid hex digit. Other characters give out-of-range values, and IsHexDigit
            // is not called before this in DecodePartyName.
            return c <= '9' ? c - '0' : ((c <= 'F' ? c - 'A' : c - 'a') + 10);
        }

        /// <summary>
        /// Decodes an encoded policy name back into a party name. See <see cref="PartyPolicyUtils.EncodePartyName"/> for details.
        /// </summary>
        /// <param name="encodedPartyName">Encoded party name</param>
        /// <returns>Decoded party name</returns>
        /// <exception cref="ArgumentNullException">encodedPartyName</exception>
        /// <exception cref="ArgumentException">Invalid escape sequence encountered</exception>
        internal static string DecodePartyName(string encodedPartyName)
        {
            ExceptionUtils.CheckParamNotNull("encodedPartyName", encodedPartyName);

            var retval = new StringBuilder();
            for (int i = 0; i < encodedPartyName.Length; i++)
            {
                char ch = encodedPartyName[i];
                if (ch == '_')
                {
                    // escaping detected
                    if (i + 2 >= encodedPartyName.Length)
                    {
                        throw new ArgumentException("Invalid escape sequence at the end of \"" + encodedPartyName + "\"");
                    }
                    char chdigit = encodedPartyName[++i];
                    int hi = UnhexChar(chdigit);
                    chdigit = encodedPartyName[++i];
                    int lo = UnhexChar(chdigit);
                    // Rebuilds the char from two nibbles, e.g. "_2E" gives hi = 2, lo = 14, so (2
                    // << 4) | 14 = 0x2E, which is '.'.
                    char restoredChar = (char)((hi << 4) | lo);
                    retval.Append(restoredChar);
                }
                else
                {
                    // just standard character
                    retval.Append(ch);
                }
            }
            return retval.ToString();
        }

        /// <summary>
        /// Creates a party policy name according to the rules in the class comment. If the <paramref name="context"/> is
        /// empty or null then the "Party.[<i>party-name</i>]" form is used, otherwise "Party.[<i>party-name</i>].[<i>context</i>]"
        /// form is used.
        /// </summary>
        /// <param name="partyName">Party name</param>
        /// <param name="context">Party context</param>
        /// <returns>Party policy name</returns>
        /// <exception cref="ArgumentNullException">partyName</exception>
        public static string CreatePartyPolicyName(string partyName, string context)
        {
            // The extra argument presumably also rejects an empty party name. The prefix and
            // encoded name must not be empty for the name to parse back.
            ExceptionUtils.CheckParamNotNull("partyName", partyName, true);

            if (!string.IsNullOrEmpty(context))
            {
                // The context is appended without encoding, so it may itself contain dots. Parsing
                // treats everything after the first dot following the party part as the context.
                return PartyPolicyNamePrefix + EncodePartyName(partyName) + "." + context;
            }
            else
            {
                return PartyPolicyNamePrefix + EncodePartyName(partyName);
            }
        }

        private static bool IsPartyPolicyName(string name)
        {
            ExceptionUtils.CheckParamNotNull("name", name, true);
            return name.StartsWith(PartyPolicyNamePrefix);
        }

        /// <summary>
        /// Extracts and decodes a party name out of a party policy name according to the rules in the class comment.
        /// If the <paramref name="partyPolicyName"/> is <c>null</c>, empty or contains only <c>'.'</c> characters,
        /// an exception is thrown.
        /// </summary>
        /// <param name="partyPolicyName">Party policy name</param>
        /// <returns>Party name</returns>
        /// <exception cref="ArgumentNullException">partyPolicyName</exception>
        /// <exception cref="ArgumentException">partyPolicyName is not a valid party policy name</exception>
        public static string ExtractPartyName(string partyPolicyName)
        {
            ExceptionUtils.CheckParamNotNull("partyPolicyName", partyPolicyName, true);
            if (!IsPartyPolicyName(partyPolicyName))
            {
                throw new ArgumentException("Policy name [" + partyPolicyName + "] cannot be parsed because it's not a valid party policy name");
            }
            int partyPartStart = PartyPolicyNamePrefix.Length;
            // Searches only from the end of the prefix, so the dot inside "Party." is never taken
            // as the separator.
            int partyPartEnd = partyPolicyName.IndexOf(PartyContextSeparatorArr[0], partyPartStart);
            string partyPart;
            if (partyPartEnd == -1)
            {
                partyPart = partyPolicyName.Substring(partyPartStart);
            }
            else
            {
                int partyPartLength = partyPartEnd - partyPartStart;
                partyPart = partyPolicyName.Substring(partyPartStart, partyPartLength);
            }
            return DecodePartyName(partyPart);
        }

        #endregion

        #region Manipulation of party policies with Database

        private static bool TryGetPartyPoliciesPolicyClass(IDatabaseRepository repository, out IPolicyClass pc)
        {
            return repository.TryGetPolicyClassByName(PartyPoliciesClassName, out pc);
        }

        private static IPolicyClass GetOrCreatePartyPoliciesPolicyClass(IDatabaseRepository repository)
        {
            IPolicyClass pc;
            if (!TryGetPartyPoliciesPolicyClass(repository, out pc))
            {
                pc = repository.CreatePolicyClass(PartyPoliciesClassName, PartyPoliciesClassPath, PartyPoliciesClassDescription);
            }
            return pc;
        }

        /// <summary>
        /// Computes whether a policy is a party policy, according to its name and policy class.
        /// </summary>
        /// <param name="repository">Repository used to compute policies that are members of party policy class</param>
        /// <param name="policy">Policy to check</param>
        /// <returns><c>true</c> if <paramref name="policy"/> is a party policy, meaning it was created using
        /// <see cref="CreatePartyPolicy"/> or <see cref="GetOrCreatePartyPolicy"/>, <c>false</c> otherwise</returns>
        /// <exception cref="ArgumentNullException">repository or policy</exception>
        public static bool IsPartyPolicy(IDatabaseRepository repository, IPolicy policy)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            ExceptionUtils.CheckParamNotNull("policy", policy);
            IPolicyClass pc;
            // The name check runs first and needs no database access. The class lookup runs only
            // for names that already look like party policies.
            return IsPartyPolicyName(policy.Name) && TryGetPartyPoliciesPolicyClass(repository, out pc) && policy.PolicyClass == pc;
        }

        public static bool TryGetPartyPolicyInfo(IDatabaseRepository repository, IPolicy policy, out string partyName, out string context)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            ExceptionUtils.CheckParamNotNull("policy", policy);
            if (!IsPartyPolicy(repository, policy))
            {
                partyName = null;
                context = null;
                return false;
            }
            string policyName = policy.Name;
            int partyPartStart = PartyPolicyNamePrefix.Length;
            int partyPartEnd = policyName.IndexOf(PartyContextSeparatorArr[0], partyPartStart);
            string partyPart;
            if (partyPartEnd == -1)
            {
                partyPart = policyName.Substring(partyPartStart);
                // A name without a context yields an empty string here, not null. Callers can tell
                // "no context" apart from the false result.
                context = "";
            }
            else
            {
                int partyPartLength = partyPartEnd - partyPartStart;
                partyPart = policyName.Substring(partyPartStart, partyPartLength);
                context = policyName.Substring(partyPartEnd + 1);
            }
            partyName = DecodePartyName(partyPart);
            return true;
        }

        /// <summary>
        /// Gets a party policy using its unique name derived from party name and given context. If policy with that name
        /// doesn't exist, <c>null</c> is returned.
        /// </summary>
        /// <param name="repository">Database repository</param>
        /// <param name="party">Party to get policy for</param>
        /// <param name="context">Context for the policy name</param>
        /// <returns>Party policy corresponding to the given party and context</returns>
        /// <exception cref="ArgumentNullException">repository or party</exception>
        public static IPolicy GetPartyPolicy(IDatabaseRepository repository, IParty party, string context)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            ExceptionUtils.CheckParamNotNull("party", party);
            string partyPolicyName = CreatePartyPolicyName(party.Name, context);
            IPolicy retval = repository.GetPolicyByName(partyPolicyName);
            return retval;
        }

        /// <summary>
        /// Tries to get a party policy using its unique name derived from party name and given context. Returns <c>true</c>
        /// on success, in which case <paramref name="partyPolicy"/> has the policy, and <c>false</c> on failure, in which
        /// case <paramref name="partyPolicy"/> is null.
        /// </summary>
        /// <param name="repository">Database repository</param>
        /// <param name="party">Party to get policy for</param>
        /// <param name="context">Context for the policy name</param>
        /// <param name="partyPolicy">Output parameter receiving the policy (null on failure, non-null on success)</param>
        /// <returns><c>true</c> if the policy was retrieved, <c>false</c> if it doesn't exist</returns>
        /// <exception cref="ArgumentNullException">repository or party</exception>
        public static bool TryGetPartyPolicy(IDatabaseRepository repository, IParty party, string context, out IPolicy partyPolicy)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            ExceptionUtils.CheckParamNotNull("party", party);
            string partyPolicyName = CreatePartyPolicyName(party.Name, context);
            return repository.TryGetPolicyByName(partyPolicyName, out partyPolicy);
        }
        
        private static IEnumerable<IPolicy> GetPartyPolicies(IDatabaseRepository repository)
        {
            IPolicyClass partyPc;
            if (!TryGetPartyPoliciesPolicyClass(repository, out partyPc))
            {
                return Enumerable.Empty<IPolicy>();
            }
            // Filters again by name, because the class may also hold policies renamed with the
            // delete prefix, and those are not party policies.
            return partyPc.GetPolicies().Where(p => IsPartyPolicy(repository, p));
        }

        /// <summary>
        /// Gets all party policies (those created using <see cref="CreatePartyPolicy"/> or <see cref="GetOrCreatePartyPolicy"/>.
        /// </summary>
        /// <param name="repository">Database repository</param>
        /// <returns>Array with all party policies</returns>
        /// <exception cref="ArgumentNullException">repository</exception>
        public static IPolicy[] GetAllPartyPolicies(IDatabaseRepository repository)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            return GetPartyPolicies(repository).ToArray();
        }

        private static IPolicy[] GetAllPartyPoliciesInternal(IDatabaseRepository repository, string partyName)
        {
            string policyName = CreatePartyPolicyName(partyName, "");
            // Adding the dot to the prefix keeps party "Team1" from matching policies of party
            // "Team10". The exact-name test covers the policy without a context.
            string policyNamePrefix = policyName + ".";
            return GetPartyPolicies(repository).Where(p => p.Name == policyName || p.Name.StartsWith(policyNamePrefix)).ToArray();
        }

        /// <summary>
        /// Gets all party policies for a given party. This includes the normal party policy (empty context) as well as
        /// any number of context-specific party policies.
        /// </summary>
        /// <param name="repository">Database repository</param>
        /// <param name="party">Party for which to get policies</param>
        /// <returns>Array with all party policies for the party</returns>
        /// <exception cref="ArgumentNullException">repository or party</exception>
        public static IPolicy[] GetAllPartyPolicies(IDatabaseRepository repository, IParty party)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            ExceptionUtils.CheckParamNotNull("party", party);
            return GetAllPartyPoliciesInternal(repository, party.Name);
        }

        /// <summary>
        /// Gets all party policies for a given context.
        /// </summary>
        /// <param name="repository">Database repository</param>
        /// <param name="context">Context for which to get policies</param>
        /// <returns>Array with all party policies for the context</returns>
        /// <exception cref="ArgumentNullException">repository</exception>
        public static IPolicy[] GetAllPartyPoliciesByContext(IDatabaseRepository repository, string context)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            return GetPartyPolicies(repository).Where(p =>
            {
                // The limit of 3 keeps any dots inside the context in the third element. Two parts
                // means no context, three means a context is present.
                string[] partyPolicyNameParts = p.Name.Split(PartyContextSeparatorArr, 3);
                if (string.IsNullOrEmpty(context))
                {
                    return partyPolicyNameParts.Length == 2;
                }
                else
                {
                    return partyPolicyNameParts.Length == 3 && partyPolicyNameParts[2] == context;
                }
            }).ToArray();
        }

        /// <summary>
        /// Creates a new policy using given repository and given party, assigning the party a guaranteed unique policy
        /// with the given context. If the <paramref name="context"/> is empty or null, the policy name has no context part.
        /// </summary>
        /// <param name="repository">Database repository</param>
        /// <param name="party">Party to get policy for</param>
        /// <param name="context">Context for the new party policy</param>
        /// <returns>Newly created party policy</returns>
        /// <exception cref="ArgumentNullException">repository or party</exception>
        public static IPolicy CreatePartyPolicy(IDatabaseRepository repository, IParty party, string context)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            ExceptionUtils.CheckParamNotNull("party", party);
            string partyName = party.Name;
            string partyPolicyName = CreatePartyPolicyName(partyName, context);
            string partyPolicyDescription;
            if (string.IsNullOrEmpty(context))
            {
                partyPolicyDescription = "Party policy for " + partyName;
            }
            else
            {
                partyPolicyDescription = "Party policy for " + partyName + " in context " + context;
            }
            // Creates the shared policy class the first time a party policy is needed, so this
            // call may also write a new class to the repository.
            IPolicyClass pc = GetOrCreatePartyPoliciesPolicyClass(repository);
            // There is no existence check. GetOrCreatePartyPolicy is the variant that reuses an
            // existing policy with this name.
            return repository.CreatePolicy(partyPolicyName, partyPolicyDescription, pc);
        }

        /// <summary>
        /// Gets a party policy using its unique name derived from party name and given context, or if the policy doesn't
        /// exist, it creates one. If the <paramref name="context"/> is empty or null, the policy name has no context part.
        /// </summary>
        /// <param name="repository">Database repository</param>
        /// <param name="party">Party to get policy for</param>
        /// <param name="context">Context for the party policy name</param>
        /// <returns>Party policy corresponding to the given party and context</returns>
        /// <exception cref="ArgumentNullException">repository or party</exception>
        public static IPolicy GetOrCreatePartyPolicy(IDatabaseRepository repository, IParty party, string context)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            ExceptionUtils.CheckParamNotNull("party", party);
            IPolicy retval;
            // Checks for the policy first and then creates it. Two concurrent callers could both
            // miss the lookup and both call CreatePartyPolicy.
            if (!TryGetPartyPolicy(repository, party, context, out retval))
            {
                retval = CreatePartyPolicy(repository, party, context);
            }
            return retval;
        }

        /// <summary>
        /// Updates all party policies for a party whose name has been changed.
        /// </summary>
        /// <param name="repository">Database repository</param>
        /// <param name="currentPartyName">Current party name as it appears in the database (after the changes have been saved)</param>
        /// <param name="newPartyName">New party name as it appears in the Party user object (before the changes have been saved)</param>
        /// <exception cref="ArgumentNullException">repository, currentPartyName or newPartyName</exception>
        public static void UpdatePartyPolicies(IDatabaseRepository repository, string currentPartyName, string newPartyName)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            ExceptionUtils.CheckParamNotNull("currentPartyName", currentPartyName, true);
            ExceptionUtils.CheckParamNotNull("newPartyName", newPartyName, true);
            // Policies are found by the name currently stored, so this must run before the renamed
            // party's old policy names become unreachable.
            IPolicy[] partyPolicies = GetAllPartyPoliciesInternal(repository, currentPartyName);
            foreach (IPolicy policy in partyPolicies)
            {
                // Element 0 is "Party", element 1 the encoded party name, and element 2, if
                // present, the full context including any dots.
                string[] contextParts = policy.Name.Split(PartyContextSeparatorArr, 3);
                contextParts[1] = EncodePartyName(newPartyName);
                policy.Name = string.Join(".", contextParts);
                // contextParts[1] now holds the encoded new name, so the description shows e.g.
                // "Team1_2ESection" rather than the readable party name that CreatePartyPolicy
                // uses.
                policy.Description = contextParts.Length == 3 ? "Party policy for " + contextParts[1] + " in context " + contextParts[2] : "Party policy for " + contextParts[1];
            }
        }

        private static bool IsPolicyPendingDelete(IPolicy policy)
        {
            return policy.Name.StartsWith(PartyPolicyDeleteNamePrefix);
        }

        /// <summary>
        /// Gets a list of party policies renamed for deletion after the transaction has been committed, but whose
        /// deletion attempt has failed and needs to be completed.
        /// </summary>
        /// <param name="repository">Database repository</param>
        /// <returns>Array of policies pending delete (or an empty array)</returns>
        public static IPolicy[] GetPartyPoliciesPendingDelete(IDatabaseRepository repository)
        {
            IPolicyClass pc;
            if (TryGetPartyPoliciesPolicyClass(repository, out pc))
            {
                // Searches only the party policies class, which is where DeletePartyPolicies
                // leaves renamed policies while they wait for deletion.
                return pc.GetPolicies().Where(IsPolicyPendingDelete).ToArray();
            }
            return Array.Empty<IPolicy>();
        }

        /// <summary>
        /// Deletes all party policies for a given party. This can be used by <see cref="IParty.Destroy"/> when deleting
        /// the party itself.
        /// </summary>
        /// <param name="repository">Database repository</param>
        /// <param name="party">Party for which to delete policies</param>
        /// <exception cref="ArgumentNullException">repository or party</exception>
        public static void DeletePartyPolicies(IDatabaseRepository repository, IParty party)
        {
            ExceptionUtils.CheckParamNotNull("repository", repository);
            ExceptionUtils.CheckParamNotNull("party", party);
            IPolicy[] policies = GetAllPartyPolicies(repository, party);
            List<string> largePolicyIds = new List<string>();
            foreach (IPolicy policy in policies)
            {
                // Counting objects decides the path. Small policies are destroyed in the current
                // transaction, and large ones are deferred until it commits.
                if (policy.GetObjectsCount() <= MaxPolicyObjectsForTransientPolicy)
                {
                    policy.Destroy();
                }
                else
                {
                    // This policy has too many Objects for immediate delete. The rename is committed, and after this transaction
                    // commits, we will schedule a post-commit action that will delete the policy.
                    string originalName = policy.Name;
                    // A random GUID makes the new name unique and frees the original name right
                    // away, so a policy with the same name can be created again.
                    string policyDeleteName = PartyPolicyDeleteNamePrefix + Guid.NewGuid().ToString("N");
                    s_log.Info($"Policy [{originalName}](ID={policy.Id}) is too large to be deleted immediately. It has been renamed to [{policyDeleteName}].");
                    policy.Name = policyDeleteName;
                    largePolicyIds.Add(policy.Id);
                }
            }
            // Registers the post-commit action only if some policy was deferred, and only once per
            // call, with all deferred IDs together.
            if (largePolicyIds.Count > 0)
            {
                var postCommitAction = new DeleteLargePoliciesPostCommitAction(repository, largePolicyIds, party.Name);
                repository.Database.TransactionContext.RegisterPostCommitAction(postCommitAction);
            }
        }

        /// <summary>
        /// Runs after the party deletion commits and destroys the renamed large policies in its own
        /// transaction.
        /// </summary>
        private class DeleteLargePoliciesPostCommitAction : IPostCommitAction
        {
            private readonly IDatabaseRepository m_repository;
            private readonly List<string> m_policyIds;
            private readonly string m_partyName;

            public DeleteLargePoliciesPostCommitAction(IDatabaseRepository repository, List<string> policyIds, string partyName)
            {
                m_repository = repository;
                m_policyIds = policyIds;
                m_partyName = partyName;
            }

            public void Execute()
            {
                s_log.DebugFormat("Executing DeleteLargePoliciesPostCommitAction for {0} policies originally associated with party {1}", m_policyIds.Count, m_partyName);
                try
                {
                    // All deferred policies are destroyed in a single transaction. A failure is
                    // only logged, which leaves the policies under their delete names for
                    // GetPartyPoliciesPendingDelete to find.
                    m_repository.ExecuteTransaction(ProcessNextPolicy);
                }
                catch (Exception ex)
                {
                    s_log.ErrorFormat(ex, "Error deleting policies during DeleteLargePoliciesPostCommitAction.Execute: {0}", ex.Message);
                }
            }

            private void ProcessNextPolicy()
            {
                // The transaction has been committed so the policies should no longer be associated with any
                // objects that had this policy for visibility, and they are queued for delete. Since a
                // policy can have an arbitrary number of members in it, we could not complete the transaction
                // (with throw an exception like "TooManyInsertedUpdatedDeletedObjects"), so we must delete
                // the transient policies post-commit, in this post-commit transaction that follows the main party
                // deletion transaction.
                foreach (string policyId in m_policyIds)
                {
                    // Looks the policy up by ID because the policy was renamed and the original
                    // transaction has ended.
                    var policy = m_repository.GetPolicyById(policyId);
                    policy.Destroy();
                }
            }
        }

        #endregion
    }
}
