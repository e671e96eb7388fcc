using System;
using System.Collections.Generic;


namespace RaltaDor.IceNet.Domain.Cad.Geometry
{
  public class Polygon2D: List<Vertex2D>
	{
		public Polygon2D()
		{
		}

    public bool IsIncluded(Vertex2D p)
    {
      if (this.Count == 0) return false;
      // check wether p is within the boundaries of the polygon
      bool c = false;
      for (int i = 0, j = this.Count - 1; i < this.Count; j = i++) 
      {
        // Half-open test counts an edge only if p.Y lies in [lower Y, upper Y), so horizontal
        // edges never divide by zero and shared vertices are counted once.
        if ((((this[i].Y<=p.Y) && (p.Y<this[j].Y)) ||
          ((this[j].Y<=p.Y) && (p.Y<this[i].Y))) &&
          (p.X<(this[j].X - this[i].X) * (p.Y - this[i].Y) / (this[j].Y - this[i].Y) + this[i].X))
          c = !c;
      }
      return c;
    }

    public double Area
    {
      get
      {
	      // Implementation:
	      //
	      // Sum all adjacent triangular areas:
	      // For each point i, take the point j before it, and compute the triangular area.
	      // The sum of all these is the polygon area.
	      double Area = 0;
        // Shoelace sum with j trailing i; the unit square listed counterclockwise gives +1,
        // clockwise gives -1.
        for (int i = 0, j = this.Count - 1; i < this.Count; j = i++) 
        {
          Area+= this[j].X * this[i].Y - this[i].X * this[j].Y;
        }
        // Signed result: negative for clockwise order, 0 for an empty polygon.
        return 0.5 * Area;
      }
    }

    public Vertex2D Center
    {
      get
      {
        if (this.Count == 0) return new Vertex2D();
        Vertex2D result = new Vertex2D();
        for (int i=0; i<this.Count; i++)
        {
          result.X+= this[i].X;
          result.Y+= this[i].Y;
        }
        // Mean of the vertices, not the area centroid; (0,0),(2,0),(2,2) gives (4/3,2/3).
        return new Vertex2D(result.X/this.Count, result.Y/this.Count);
      }
    }
  }
}
