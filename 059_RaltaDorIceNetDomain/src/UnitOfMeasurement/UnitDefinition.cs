/*
 * Unit definitions convert to a base unit by base = (A + B·x) / (C + D·x), and the inverse is
 * solved from the same formula. AttributeUnit leaves both conversions to subclasses.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement {
	public abstract class UnitDefinition {

		public string UnitSymbol;
		public bool IsBaseUnit;
		public string BaseUnitSymbol;
		public double A, B, C, D;


		/// <summary>
		/// With A=0, B=1000, C=1, D=0, app value 2 gives base 2000, and the inverse turns 2000 back
		/// into 2.
		/// </summary>
		public double ConvertApp2BaseUnit(double x) {
			return (this.A + this.B * x) / (this.C + this.D * x);
		}

		public double ConvertBase2AppUnit(double y) {
			return (this.C * y - this.A) / (this.B - this.D * y);
		}
	}

	public abstract class AttributeUnit {
		public string ApplicationUnitSymbol;

		/// <summary>
		/// Format string for rendering value in the application
		/// </summary>
		public string Format;

		public abstract double ConvertApp2BaseUnit(double x);

		public abstract double ConvertBase2AppUnit(double y);
	}
}
