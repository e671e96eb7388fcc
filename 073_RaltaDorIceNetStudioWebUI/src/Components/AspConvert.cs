/*
 * Converts attribute value types and relation cardinalities between the model enums and their
 * string names, in both directions. Each name is spelled exactly like its enum member, so a
 * Model2Asp result passed back into the matching Asp2Model method returns the original value. Any
 * input that matches no case throws ApplicationException rather than falling back to a default.
 */
using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public class AspConvert
	{
		/// <summary>
		/// Matching is exact and case-sensitive: "Integer" maps to AttrValueType.Integer, while
		/// "integer", an empty string or null all reach the default branch and throw.
		/// </summary>
		public static AttrValueType ConvertAttrValueTypeAsp2Model (string attrValueType)
		{
			// This starting value is never returned as it stands, because each case assigns the
			// result and the default throws.
			AttrValueType attrValueTypeResult = AttrValueType.String;

			switch (attrValueType) {
				case "String": attrValueTypeResult = AttrValueType.String; break;
				case "Enum":   attrValueTypeResult = AttrValueType.Enum;   break;
				case "Bool":   attrValueTypeResult = AttrValueType.Bool;   break;
				case "Integer":attrValueTypeResult = AttrValueType.Integer;break;
				case "Real":   attrValueTypeResult = AttrValueType.Real;   break;
				case "DateTime":   attrValueTypeResult = AttrValueType.DateTime;   break;
				default: throw new ApplicationException ("ConvertAttrValueTypeAsp2Model mismatch");
			}

			return attrValueTypeResult;
		}

		/// <summary>
		/// Inverse of ConvertAttrValueTypeAsp2Model; an enum value outside the six listed members,
		/// such as one cast from an arbitrary int, throws.
		/// </summary>
		public static string ConvertAttrValueTypeModel2Asp (AttrValueType attrValueType)
		{
			string attrValueTypeResult = "String";

			switch (attrValueType) {
				case AttrValueType.String:   attrValueTypeResult = "String"; break;
				case AttrValueType.Enum:     attrValueTypeResult = "Enum";   break;
				case AttrValueType.Bool:     attrValueTypeResult = "Bool";   break;
				case AttrValueType.Integer:  attrValueTypeResult = "Integer";break;
				case AttrValueType.Real:     attrValueTypeResult = "Real";   break;
				case AttrValueType.DateTime: attrValueTypeResult = "DateTime";   break;
				default: throw new ApplicationException ("ConvertAttrValueTypeModel2Asp mismatch");
			}

			return attrValueTypeResult;
		}

		/// <summary>
		/// Produces the same names that ConvertCardinalityAsp2Model accepts, so Cardinality.C0_n
		/// becomes "C0_n" and converts back unchanged.
		/// </summary>
		public static string ConvertCardinalityModel2Asp (Cardinality card)
		{
			string sCard = "";

			switch (card) {
				case Cardinality.Aggregation: sCard = "Aggregation"; break;
				case Cardinality.C1:          sCard = "C1"; break;
				case Cardinality.C0_1:        sCard = "C0_1"; break;
				case Cardinality.C0_n:        sCard = "C0_n"; break;
				case Cardinality.C1_n:        sCard = "C1_n"; break;
				default: throw new ApplicationException ("ConvertCardinalityModel2Db mismatch");
			}

			return sCard;
		}

		/// <summary>
		/// Case-sensitive like the value-type parser, so "c1" or null throws instead of mapping to
		/// C1.
		/// </summary>
		public static Cardinality ConvertCardinalityAsp2Model (string card)
		{
			Cardinality cardResult = Cardinality.C1;

			switch (card) {
				case "Aggregation": cardResult = Cardinality.Aggregation; break;
				case "C1":          cardResult = Cardinality.C1;          break;
				case "C0_1":        cardResult = Cardinality.C0_1;        break;
				case "C0_n":        cardResult = Cardinality.C0_n;        break;
				case "C1_n":        cardResult = Cardinality.C1_n;        break;
				default: throw new ApplicationException ("ConvertCardinalityDb2Model mismatch");
			}

			return cardResult;
		}

	}
}
