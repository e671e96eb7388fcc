using System.CodeDom;
using System.Web.Compilation;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.Resources
{
	/// <summary>
	/// An expression builder that executes a snippet of C# code.
	/// </summary>
	[ExpressionPrefix("Code")]
	public class CodeExpressionBuilder : ExpressionBuilder
	{
		public CodeExpressionBuilder() : base()
		{
		}

		public override CodeExpression GetCodeExpression(
			BoundPropertyEntry entry,
			object parsedData, 
			ExpressionBuilderContext context)
		{
			return new CodeSnippetExpression(entry.Expression);
		}
	}
}
