// Stand-in for Lassalle AddFlow (Lassalle.Flow): enums, written from the callers in 036 and 037.
// Member names are those the callers name; 036 XmlChartReader reads them back with Enum.Parse.
namespace Lassalle.Flow
{
    public enum ArrowStyle { None, Arrow, Triangle, Hollow, SolidTriangle, Rhomb, FilledTriangle, RightArrowHead, Arrow5, Point6 }
    public enum ArrowSize { Small, Medium, Large, Normal }
    public enum ArrowAngle { Small, Normal, Deg5, Deg10 }
    public enum ShapeStyle { Rectangle, RoundRect, Rounded, Ellipse, Standard01, PolygonUser }
    public enum ShapeOrientation { Deg0, Deg90, Deg180, Deg270 }
    public enum ShadowStyle { None, RightBottom }
    public enum GridStyle { Default, Line, Dotted, Square }
    public enum MouseAction { Select, SelectLink, MoveNode, Lasso, Zoom }
    public enum LinkCreationMode { DirectNode, MiddleHandle, Selected, StraightLine }
    public enum Action { None, NoAction = None, Default = None, MoveNodes, SizeNode, StretchLink, AddLink, EditText }
    public enum HandleSize { Small, Medium, Large }
    public enum ImagePosition { Top, AboveOnCenter }
    public enum BackMode { Transparent, Opaque }
    public enum LineStyle { Polyline, Orthogonal }
    public enum AutoSize { None, ImageToNode, NodeToImage, NodeToText }
    public enum Alignment { CenterMiddle, LeftMiddle, CenterTop, LeftTop }
    public enum Jump { None, Arc, Line }
    [System.Flags] public enum NodeDrawFlags { DrawImage = 1, DrawSize = 2 }
    [System.Flags] public enum LinkDrawFlags { Text = 1 }
}
