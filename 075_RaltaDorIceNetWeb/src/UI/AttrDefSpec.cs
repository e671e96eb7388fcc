using RaltaDor.IceNet.Core.Model;
using System;
using System.Diagnostics;

namespace RaltaDor.IceNet.Web.UI {
    /// <summary>
    /// Specifies an attr/rel attr definition: its declaration type and attribute name. Value object.
    /// </summary>
    [DebuggerDisplay("DeclType:[{DeclTypeName}], Name:[{AttrDefName}]")]
    public class AttrDefSpec : IEquatable<AttrDefSpec> {
        private String m_declTypeName;
        private String m_attrDefName;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AttrDefSpec() {
        }

        /// <summary>
        /// Initializer constructor.
        /// </summary>
        /// <param name="declTypeName">The declaration type name.</param>
        /// <param name="attrDefName">The attribute name.</param>
        public AttrDefSpec(String declTypeName, String attrDefName) {
            m_attrDefName = attrDefName;
            m_declTypeName = declTypeName;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="pAttrDef">Another instance to copy values from.</param>
        public AttrDefSpec(IAttrDef pAttrDef) {
            if (pAttrDef == null) {
                throw new ArgumentNullException("pAttrDef");
            }

            m_declTypeName = pAttrDef.ObjType.Name;
            m_attrDefName = pAttrDef.Name;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="pRelAttrDef">Another instance to copy values from.</param>
        public AttrDefSpec(IRelAttrDef pRelAttrDef) {
            if (pRelAttrDef == null) {
                throw new ArgumentNullException("pRelAttrDef");
            }

            m_declTypeName = pRelAttrDef.RelType.Name;
            m_attrDefName = pRelAttrDef.Name;
        }

        /// <summary>
        /// The name of the attr's/rel attr's respective declaration type name.
        /// </summary>
        public String DeclTypeName {
            get { return m_declTypeName; }
            set { m_declTypeName = value; }
        }

        /// <summary>
        /// The attr's/rel attr's declaration name.
        /// </summary>
        public String AttrDefName {
            get { return m_attrDefName; }
            set { m_attrDefName = value; }
        }

        /// <summary>
        /// Returns <code>true</code> if the specified <code>pAttrDef</code> matches this object, <code>false</code> otherwise.
        /// </summary>
        /// <param name="pAttrDef">The attr definition.</param>
        /// <returns><code>true</code> if the specified <code>pAttrDef</code> matches this object, <code>false</code> otherwise.</returns>
        public bool Match(IAttrDef pAttrDef) {
            return
                (
                    m_declTypeName == pAttrDef.ObjType.Name &&
                    m_attrDefName == pAttrDef.Name
                );
        }

        /// <summary>
        /// Returns <code>true</code> if the specified <code>pRelAttrDef</code> matches this object, <code>false</code> otherwise.
        /// </summary>
        /// <param name="pRelAttrDef">The attr relation definition.</param>
        /// <returns><code>true</code> if the specified <code>pRelAttrDef</code> matches this object, <code>false</code> otherwise.</returns>
        public bool Match(IRelAttrDef pRelAttrDef) {
            // Unlike the attr overload, an empty or null declaration type here matches any
            // relation type; only the name must agree.
            return
                (
                    (m_declTypeName == null || m_declTypeName == "" || m_declTypeName == pRelAttrDef.RelType.Name) &&
                    m_attrDefName == pRelAttrDef.Name
                );
        }

        private const int PRIME = 17;
        private const int PRIME2 = 127;

        /// <summary> 
        /// <see cref="object.GetHashCode"/>
        /// </summary>
        public override int GetHashCode() {
            int result = PRIME;
            // Each field is folded in with multiplier 127 from seed 17, so swapped names give
            // different hashes; null fields count as 0.
            result = PRIME2 * result + ((m_declTypeName != null) ? m_declTypeName.GetHashCode() : 0);
            result = PRIME2 * result + ((m_attrDefName != null) ? m_attrDefName.GetHashCode() : 0);
            return result;
        }

        /// <summary>
        /// <see cref="IEquatable{T}.Equals"/>
        /// </summary>
        public bool Equals(AttrDefSpec other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }

            // Comparison is ordinal and case-sensitive, consistent with the string hashes used
            // above, so equal specs hash alike.
            if (m_declTypeName == null ? other.m_declTypeName == null : m_declTypeName.Equals(other.m_declTypeName)) {
                return m_attrDefName == null ? other.m_attrDefName == null : m_attrDefName.Equals(other.m_attrDefName);
            }

            return false;
        }

        /// <summary>
        /// <see cref="IEquatable{T}.Equals"/>
        /// </summary>
        public override bool Equals(object obj) {
            return obj != null && obj is AttrDefSpec && Equals((AttrDefSpec)obj);
        }

        /// <summary>
        /// Returns true if all attributes of both specs are equal.
        /// </summary>
        /// <param name="one">The first spec.</param>
        /// <param name="other">The second spec.</param>
        public static bool operator ==(AttrDefSpec one, AttrDefSpec other) {
            // Two nulls are equal; a null left side is handled here because calling Equals on it
            // would throw.
            return ReferenceEquals(one, null) ? ReferenceEquals(other, null) : one.Equals(other);
        }

        /// <summary>
        /// Returns false if all attributes of both specs are equal.
        /// </summary>
        /// <param name="one">The first spec.</param>
        /// <param name="other">The second spec.</param>
        public static bool operator !=(AttrDefSpec one, AttrDefSpec other) {
            return !(ReferenceEquals(one, null) ? ReferenceEquals(other, null) : one.Equals(other));
        }
    }
}
