namespace Lassalle.Flow {
public class AddFlow : System.Windows.Forms.ScrollableControl {}
public class Item {}
public class Node : Item {}
public class Link : Item {}
public class Grid {}
public class Zoom {}
public class Shape {}
public class Shadow {}
public class Arrow {}
public class Line {}
public class ImagesCollection {}
public class NodeOwnerDrawEventArgs : System.EventArgs {}
public class LinkOwnerDrawEventArgs : System.EventArgs {}
public class DiagramOwnerDrawEventArgs : System.EventArgs {}
public class BeforeAddLinkEventArgs : System.EventArgs {}
public class BeforeEditEventArgs : System.EventArgs {}
public class AfterEditEventArgs : System.EventArgs {}
public delegate void BeforeAddLinkEventHandler(object sender, BeforeAddLinkEventArgs e);
public delegate void BeforeEditEventHandler(object sender, BeforeEditEventArgs e);
public delegate void AfterEditEventHandler(object sender, AfterEditEventArgs e);
public enum ArrowStyle {} public enum ArrowSize {} public enum ArrowAngle {} public enum ShapeStyle {} public enum GridStyle {}
public enum MouseAction {} public enum LinkCreationMode {} public enum Action {} public enum HandleSize {} public enum ImagePosition {}
public enum BackMode {} public enum NodeDrawFlags {} public enum LinkDrawFlags {} public enum LineStyle {} public enum ShapeOrientation {}
public enum ShadowStyle {} public enum AutoSize {} public enum Alignment {} public enum Jump {}
}
namespace Lassalle.Flow.Layout.Hierarchic { public class HFlow {} }
namespace Lassalle.Flow.Layout.Orthogonal { public class OFlow {} }
namespace Lassalle.Flow.Layout.Symmetric { public class SFlow {} }
namespace Lassalle.Flow.Layout.Tree { public class TFlow {} }
