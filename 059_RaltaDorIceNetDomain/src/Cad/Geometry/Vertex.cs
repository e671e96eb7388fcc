/*
 * Three- and two-component vector structs of doubles for CAD geometry, with arithmetic operators,
 * length and normalization. Both are value types whose fields are public and can also be set
 * through property-grid accessors and Assign overloads, and in Vertex also through the indexer.
 * Every assignment or method argument therefore copies the whole struct. Equality in Equals, ==
 * and != is tolerant: components within EPSILON of each other count as equal, so GetHashCode
 * returns one fixed number for every value. Vertex2D repeats the Vertex design for X and Y with a
 * smaller operator set.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Cad.Geometry
{
	[ImmutableObject(true)]
	public struct Vertex : ICloneable
	{		
		public double X;
		public double Y;
		public double Z;
       
        /// <summary>
        /// Tolerance for the component comparison in Equals, == and !=. MathUtils.IsEqual gets
        /// this value, so components this close count as equal.
        /// </summary>
        private const double EPSILON = 1e-12;
        /// <summary>
        /// GetHashCode multiplies these into 17 * 127 = 2159, the same for every vertex.
        /// </summary>
        internal const int HASH_PRIME = 17; 
        internal const int HASH_MULTIPLIER = 127; 

		#region accessors

		/// <summary>
		/// DisplayName and Browsable expose the raw fields to property grids under the names X, Y
		/// and Z.
		/// </summary>
		[DisplayName("X"), Browsable(true)]
		public double XAccessor
		{
			get
			{
				return this.X;
			}
			set
			{
				this.X = value;
			}
		}

		[DisplayName("Y"), Browsable(true)]
		public double YAccessor
		{
			get
			{
				return this.Y;
			}
			set
			{
				this.Y = value;
			}
		}

		[DisplayName("Z"), Browsable(true)]
		public double ZAccessor
		{
			get
			{
				return this.Z;
			}
			set
			{
				this.Z = value;
			}
		}
		#endregion

		#region constructors and copy constructors

		public Vertex(double x, double y, double z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		/// <summary>
		/// Float components widen to double exactly, so no precision is lost here.
		/// </summary>
		public Vertex(float x, float y, float z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public Vertex(int x, int y, int z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public Vertex(Vertex v)
		{
			this.X = v.X;
			this.Y = v.Y;
			this.Z = v.Z;
		}

		/// <summary>
		/// Fewer than two elements leave the vertex at (0,0,0), two fill X and Y with Z = 0, and
		/// elements after the third are ignored. Example: {5} gives (0,0,0), {1,2} gives (1,2,0),
		/// and {1,2,3,4} gives (1,2,3). A null array throws NullReferenceException at v.Length.
		/// </summary>
		public Vertex(double[] v)
		{
			this.X = this.Y = this.Z = 0;
		
			if(v.Length > 1)
			{
				this.X = v[0];
				this.Y = v[1];
			}

			if(v.Length > 2)
			{
				this.Z = v[2];
			}
		}

		#endregion
    
        #region instance methods

        /// <summary>
        /// Clone returns a boxed copy for ICloneable; Copy returns the same copy typed as Vertex.
        /// </summary>
        public object Clone()
        {
            return new Vertex(this);
        }

        public Vertex Copy()
        {
            return new Vertex(this);
        }

        /// <summary>
        /// Any object that is not a Vertex, null included, is unequal. Otherwise each component is
        /// compared with the EPSILON tolerance, matching ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Vertex && MathUtils.IsEqual(((Vertex)obj).X, X, EPSILON) && MathUtils.IsEqual(((Vertex)obj).Y, Y, EPSILON) && MathUtils.IsEqual(((Vertex)obj).Z, Z, EPSILON);
        }

        public override string ToString()
        {
            // Invariant culture fixes '.' as the decimal point, and a separator follows every
            // component: (1, 2.5, 0) gives "1,2.5,0,".
            return X.ToString(CultureInfo.InvariantCulture) + "," + Y.ToString(CultureInfo.InvariantCulture) + "," + Z.ToString(CultureInfo.InvariantCulture) + ",";
        }

        public string ToString(string separator)
        {
            // Same format with a chosen separator: with ";" the vertex (1, 2.5, 0) gives
            // "1;2.5;0;".
            return X.ToString(CultureInfo.InvariantCulture) + separator + Y.ToString(CultureInfo.InvariantCulture) + separator + Z.ToString(CultureInfo.InvariantCulture) + separator;
        }

        #endregion

		#region non cls compliant accessors
        [Browsable(false)]
		public float FloatX
		{
			get
			{
				// Narrowing to float rounds to about seven significant digits; the setter widens
				// back exactly.
				return (float)X;
			}
			set
			{
				X = value;
			}

		}

        [Browsable(false)]
		public float FloatY
		{
			get
			{
				return (float)Y;
			}
			set
			{
				Y = value;
			}
		}

        [Browsable(false)]
        public float FloatZ
		{
			get
			{
				return (float)Z;
			}
			set
			{
				Z = value;
			}
		}
		#endregion

		#region indexers
        [Browsable(false)]
		public double this[int axis]
		{
			get
			{
				// Axis 0 maps to X, 1 to Y and 2 to Z. Anything else, negative values included,
				// throws ArgumentOutOfRangeException.
				if(axis >= 0 && axis <= 2)
				{
					switch(axis)
					{
						case 0:
							return X;
						case 1:
							return Y;
					}

					return Z;
				}
				else
				{
					throw new ArgumentOutOfRangeException("axis", axis, "Vertex : Parameter axis must be in the range from 0 to 2.");
				}
			}
			set
			{
				if(axis >= 0 && axis <= 2)
				{
					// Same mapping as the getter: 0 sets X, 1 sets Y, and 2 falls through to Z.
					if(axis == 0)
					{
						X = value;
						return;
					}
					if(axis == 1)
					{
						Y = value;
						return;
					}

					Z = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException("axis", axis, "Vertex : Parameter axis must be in the range from 0 to 2.");
				}
			}
		}



		#endregion

		#region assign-Operators

		public void Assign(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public void Assign(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public void Assign(int x, int y, int z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public void Assign(double[] v)
		{
			// Resets all components first, so the array constructor's length rules apply and no
			// old value survives a short array.
			X = Y = Z = 0;
		
			if(v.Length > 1)
			{
				X = v[0];
				Y = v[1];
			}

			if(v.Length > 2)
			{
				Z = v[2];
			}
		}

		public void Assign(Vertex v)
		{
			X = v.X;
			Y = v.Y;
			Z = v.Z;
		}

		#endregion

		#region Operators

        // Conversion Operators
		public static implicit operator Vertex(int i)
		{
			// Fills all three components with the same number, so v + 1 adds (1,1,1) and v == 0
			// tests against the zero vertex.
			return new Vertex(i, i, i);
		}

		public static implicit operator Vertex(double d)
		{
			return new Vertex(d, d, d);
		}

		// unary Operators

		public static Vertex operator-(Vertex v)
		{
			return new Vertex(-v.X, -v.Y, -v.Z);
		}
        
		// binary Operators

		public static Vertex operator-(Vertex left, Vertex right)
		{
			return new Vertex(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
		}
        
		public static Vertex operator+(Vertex left, Vertex right)
		{
			return new Vertex(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
		}

		// middle of 2 vertices
		public static Vertex operator%(Vertex left, Vertex right)
		{
			// Componentwise average: (0,0,0) % (2,4,6) gives (1,2,3).
			return new Vertex((left.X + right.X) / 2, (left.Y + right.Y) / 2, (left.Z + right.Z) / 2);
		}

		// comparison operators

		public static bool operator==(Vertex left, Vertex right)
		{
            // Each axis is checked with MathUtils.IsEqual and the EPSILON tolerance; != below is
            // the exact negation of this test.
            return MathUtils.IsEqual(left.X, right.X, EPSILON) && MathUtils.IsEqual(left.Y, right.Y, EPSILON) && MathUtils.IsEqual(left.Z, right.Z, EPSILON);
		}

		public static bool operator!=(Vertex left, Vertex right)
		{
            return !MathUtils.IsEqual(left.X, right.X, EPSILON) || !MathUtils.IsEqual(left.Y, right.Y, EPSILON) || !MathUtils.IsEqual(left.Z, right.Z, EPSILON);
        }

		// scalar multiplikation
		public static Vertex operator*(Vertex left, double right)
		{
			return new Vertex(left.X * right, left.Y * right, left.Z * right);
		}

		public static Vertex operator*(double right, Vertex left)
		{
			return new Vertex(left.X * right, left.Y * right, left.Z * right);
		}

		// scalar product
		public static double operator*(Vertex left, Vertex right)
		{
			// Dot product: (1,2,3) * (4,5,6) = 4 + 10 + 18 = 32.
			return (double)(left.X * right.X + left.Y * right.Y + left.Z * right.Z);
		}

		// scalar division
		public static Vertex operator/(Vertex left, double right)
		{
			// Dividing by zero follows double arithmetic and yields infinities or NaN rather than
			// an exception.
			return new Vertex(left.X / right, left.Y / right, left.Z / right);
		}

		// vector product
		// the "normal" of 2 vectors
		public static Vertex operator^(Vertex left, Vertex right)
		{
			// Cross product: (1,0,0) ^ (0,1,0) gives (0,0,1). In C#, ^ binds more weakly than +, *
			// and ==, so mixed expressions need parentheses.
			return new Vertex(left.Y * right.Z - left.Z * right.Y, left.Z * right.X - left.X * right.Z, left.X * right.Y - left.Y * right.X);
		}
        #endregion

        #region properties

        public override int GetHashCode()
        {
            // choose large primes to avoid hashing collisions 
            int hash = HASH_PRIME; // prime number 
            // Equals and == accept components within EPSILON, a relation that is not transitive, so
            // equal vertices can only share a hash if it ignores the component values.
            hash = HASH_MULTIPLIER * hash; 
            // Every vertex hashes to 2159, so hashed collections stay consistent with the tolerant
            // Equals but put all vertices in one bucket.
            return hash;
        }

        [Browsable(false)]
        public double Length
        {
            get
            {
                // Euclidean length: (3,4,0) gives 5.
                return Math.Sqrt(X * X + Y * Y + Z * Z);
            }
        }
        #endregion

        #region static methods

        /// <summary>
        /// new Vertex() is the default struct with all components zero.
        /// </summary>
        public static readonly Vertex ZeroVertex = new Vertex();
        public static readonly Vertex OneVertex = new Vertex(1, 1, 1);

        #region normalized

        public Vertex Normalized()
        {
            double length = Length;
            // A zero-length vector returns (0,0,0) instead of dividing by zero; otherwise (3,4,0)
            // becomes (0.6,0.8,0).
            if (length > 0)
                return new Vertex(X / length, Y / length, Z / length);
            else
                return new Vertex();
        }

        #endregion

        #region IsZero , IsOne
        public static bool IsZero(ref Vertex v)
        {
            // Uses the tolerant ==, so components within EPSILON of zero also count as zero; ref
            // only avoids copying the struct.
            return v == ZeroVertex;
        }

        public static bool IsOne(ref Vertex v)
        {
            return v == OneVertex;
        }
        #endregion

        #endregion
    }

	/// <summary>
	/// Two-component counterpart of Vertex with the same tolerant equality and constant hash, but
	/// without the indexer, the implicit conversions, dot and cross products or ToString overloads.
	/// </summary>
	[ImmutableObject(true)]
	public struct Vertex2D : ICloneable
	{		
		public double X;
		public double Y;

        private const double EPSILON = 1e-12;
        internal const int HASH_PRIME = 17;
        internal const int HASH_MULTIPLIER = 127;

        #region accessors

		[DisplayName("X"), Browsable(true)]
		public double XAccessor
		{
			get
			{
				return this.X;
			}
			set
			{
				this.X = value;
			}
		}

		[DisplayName("Y"), Browsable(true)]
		public double YAccessor
		{
			get
			{
				return this.Y;
			}
			set
			{
				this.Y = value;
			}
		}
		#endregion

		#region constructors and copy constructors

		public Vertex2D(double x, double y)
		{
			X = x;
			Y = y;
		}

		public Vertex2D(float x, float y)
		{
			X = x;
			Y = y;
        }

        /// <summary>
        /// Same rule as in Vertex: fewer than two elements give (0,0), and elements after the
        /// second are ignored.
        /// </summary>
        public Vertex2D(double[] v)
		{
			X = Y = 0;
		
			if(v.Length > 1)
			{
				X = v[0];
				Y = v[1];
			}
		}

		/// <summary>
		/// Float elements widen exactly to double.
		/// </summary>
		public Vertex2D(float[] v)
		{
			X = Y = 0;
		
			if(v.Length > 1)
			{
				X = v[0];
				Y = v[1];
			}
		}

		public Vertex2D(Vertex2D v)
		{
			X = v.X;
			Y = v.Y;
		}

		#endregion
    
        #region instance methods

        public object Clone()
        {
            return new Vertex2D(this);
        }

        public Vertex2D Copy()
        {
            return new Vertex2D(this);
        }
        #endregion

        #region assign-Operators

		public void Assign(double x, double y)
		{
			X = x;
			Y = y;
		}

		public void Assign(double[] v)
		{
			X = Y = 0;
		
			if(v.Length > 1)
			{
				X = v[0];
				Y = v[1];
			}
		}

		public void Assign(float[] v)
		{
			X = Y = 0;
		
			if(v.Length > 1)
			{
				X = v[0];
				Y = v[1];
			}
		}
		#endregion

		#region Operators
        // unary Operators

		public static Vertex2D operator-(Vertex2D v)
		{
			return new Vertex2D(-v.X, -v.Y);
		}
        
        // binary Operators

		public static Vertex2D operator-(Vertex2D left, Vertex2D right)
		{
			return new Vertex2D(left.X - right.X, left.Y - right.Y);
		}
        
		public static Vertex2D operator+(Vertex2D left, Vertex2D right)
		{
			return new Vertex2D(left.X + right.X, left.Y + right.Y);
		}

        // middle of 2 vertices
		public static Vertex2D operator%(Vertex2D left, Vertex2D right)
		{
			// Midpoint: (0,0) % (4,2) gives (2,1).
			return new Vertex2D(((left.X + right.X) / 2), ((left.Y + right.Y) / 2));
		}

		// comparison operators

		public static bool operator==(Vertex2D left, Vertex2D right)
		{
            return MathUtils.IsEqual(left.X, right.X, EPSILON) && MathUtils.IsEqual(left.Y, right.Y, EPSILON);
		}

		public static bool operator!=(Vertex2D left, Vertex2D right)
		{
            return !MathUtils.IsEqual(left.X, right.X, EPSILON) || !MathUtils.IsEqual(left.Y, right.Y, EPSILON);
		}

		// scalar multiplikation
		public static Vertex2D operator*(Vertex2D left, double right)
		{
			return new Vertex2D(left.X * right, left.Y * right);
		}

		public static Vertex2D operator*(double right, Vertex2D left)
		{
			return new Vertex2D(left.X * right, left.Y * right);
		}

		// scalar division
		public static Vertex2D operator/(Vertex2D left, double right)
		{
			return new Vertex2D(left.X / right, left.Y / right);
		}


        public override bool Equals(object obj)
        {
            // Objects that are not a Vertex2D, null included, are unequal, so a Vertex never
            // equals a Vertex2D.
            return obj is Vertex2D && MathUtils.IsEqual(((Vertex2D)obj).X, X, EPSILON) && MathUtils.IsEqual(((Vertex2D)obj).Y, Y, EPSILON);
        }

        public override int GetHashCode()
        {
            //choose large primes to avoid hashing collisions 
            int hash = HASH_PRIME; // prime number 
            // The tolerant Equals is not transitive, so the hash ignores the component values.
            hash = HASH_MULTIPLIER * hash; 
            // Always 17 * 127 = 2159, which keeps hashing consistent with the tolerant Equals and
            // ==.
            return hash;
	    }

        [Browsable(false)]
        public double Length
        {
            get
            {
                // Euclidean length: (3,4) gives 5.
                return Math.Sqrt(X * X + Y * Y);
            }
        }
        #endregion
    }
}
