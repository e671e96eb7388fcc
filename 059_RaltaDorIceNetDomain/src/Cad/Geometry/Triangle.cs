/*
 * Holds a triangle as three Vertex corners A, B and C, and reads them by index 0, 1 or 2.
 */
using System;

namespace RaltaDor.IceNet.Domain.Cad.Geometry
{
  public struct Triangle
	{
		public Vertex A;
		public Vertex B;
		public Vertex C;

		public Triangle(Vertex a, Vertex b, Vertex c)
		{
			A = a;
			B = b;
			C = c;
		}

    public Triangle(Triangle x)
    {
      A = x.A;
      B = x.B;
      C = x.C;
    }

    public Vertex this [int corner]
    {
      get
      {
        if (corner >= 0 && corner <= 2)
          switch (corner)
          {
            case 0: return this.A;
            case 1: return this.B;
            case 2: return this.C;
          }
        // Any index outside 0 to 2 skips the switch and throws; for example, this[3] or this[-1]
        // raises ArgumentOutOfRangeException.
        throw new ArgumentOutOfRangeException("corner", corner, "Triangle : Parameter corner must be in the range from 0 to 2.");
      }
    }
	}
}
