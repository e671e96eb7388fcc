/*
 * Pairs one relation type name with a direction. An index task's authorization path is a list of
 * these steps, which FulltextIndex converts in order.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Fulltext
{
    public struct FulltextAuthorizationStep
    {
        public string RelTypeName { get; set; }
        public RelDirection Direction { get; set; }

        public FulltextAuthorizationStep(string relTypeName, RelDirection direction)
            : this()
        {
            RelTypeName = relTypeName;
            Direction = direction;
        }
    }
}
