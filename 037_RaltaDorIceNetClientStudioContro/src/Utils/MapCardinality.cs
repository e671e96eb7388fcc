/*
 * Translates between the Cardinality enum and display text such as 0..1, 1, 1..n and Aggregation.
 * Unlike the storage-type mapping, neither direction throws. Unknown input falls back to the
 * zero-to-many case.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Utils
{
    public class MapCardinality
    {
        public static string GetDisplayValueFromCardinality(Cardinality sCard) {
            // Used for any enum member not tested below; the explicit cardinalityZeroToN branch
            // yields this same text.
            string szReturn = "0..n";

            if (sCard == Cardinality.cardinalityOneToZeroOpt )
            {
                szReturn = "0..1";
            }
            else if (sCard == Cardinality.cardinalityZeroToN)
            {
                szReturn = "0..n";
            }
            else if (sCard == Cardinality.cardinalityOneToOne)
            {
                szReturn = "1";
            }
            else if (sCard == Cardinality.cardinalityOneToN)
            {
                szReturn = "1..n";
            }
            else if (sCard == Cardinality.cardinalityAggregation)
            {
                szReturn = "Aggregation";
            }
            return szReturn;
        }

        public static Cardinality GetCardinalityFromDisplayValue(string res) {

            Cardinality szReturn = Cardinality.cardinalityZeroToN;

            // Accepts the short form A as well as the full word, but only Aggregation is produced
            // in the other direction.
            if (res == "A" || res == "Aggregation")
            {
                szReturn = Cardinality.cardinalityAggregation;
            }
            else if (res == "0..1")
            {
                szReturn = Cardinality.cardinalityOneToZeroOpt;
            }
            else if (res == "1..n")
            {
                szReturn = Cardinality.cardinalityOneToN;
            }
            else if (res == "1")
            {
                szReturn = Cardinality.cardinalityOneToOne;
            }
            else
            {
                // Any other text ends up here, including null, empty or "0..n", so a typo silently
                // becomes zero-to-many.
                szReturn = Cardinality.cardinalityZeroToN;
            }
            return szReturn;
        }

    }
}
