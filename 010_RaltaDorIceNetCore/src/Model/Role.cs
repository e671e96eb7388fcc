using System.Diagnostics;

namespace RaltaDor.IceNet.Core.Model
{
    /// <summary>
    /// Роль объекта в связи
    /// </summary>
    [DebuggerDisplay("RelType:[{RelType.Name}], Direction:[{Direction}]")]
    public struct Role
    {
        /// <summary>
        /// Тип связи
        /// </summary>
        public IRelType RelType;

        /// <summary>
        /// Ориентация(направление) связи
        /// </summary>
        public Direction Direction;

        /// <summary>
        /// Being a struct, a default Role has a null RelType, so the DebuggerDisplay expression
        /// RelType.Name cannot be evaluated for it.
        /// </summary>
        public Role(IRelType pRelType, Direction direction)
        {
            RelType = pRelType;
            this.Direction = direction;
        }
    }
}
