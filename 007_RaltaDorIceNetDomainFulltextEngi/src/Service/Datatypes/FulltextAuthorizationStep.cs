/*
 * One hop of an item's authorization path, given as a relation type name plus direction;
 * FulltextIndexItem serializes each hop as an AuthorizationStep element.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes
{
  public struct FulltextAuthorizationStep
  {
    public string RelTypeName { get; set; }
    public RelDirection Direction { get; set; }

    public FulltextAuthorizationStep(string relTypeName, RelDirection direction)
      : this()
    {
      this.RelTypeName = relTypeName;
      this.Direction = direction;
    }
  }
}
