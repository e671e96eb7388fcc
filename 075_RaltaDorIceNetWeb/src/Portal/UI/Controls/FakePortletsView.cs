/*
 * Lays out a set of FakePortletsFrameControl instances in a two-column table: a side column taking
 * 30 percent of the width and a center column taking the remaining 70. CreatePortletsPanel builds
 * fresh column tables into the fields, then AddPortletsPanels places the controls into them. The
 * fields therefore hold usable tables only after that call, and each later call replaces them.
 */
using System;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web.Portal.UI.Controls;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
   public class FakePortletsView
   {
      /// <summary>
      /// Side column width in percent; the center column gets 100 minus this value, which is 70
      /// when this is 30.
      /// </summary>
      static int _intSidebarWidthInPercentage = 30;

      private GenericCollectionBase<FakePortletsFrameControl> _listFakeControls;
      private Table _tblSidePanel;
      private Table _tblCenterPanel;

      public GenericCollectionBase<FakePortletsFrameControl> FakeControls
      {
         get
         {
            return _listFakeControls;
         }
         set
         {
            _listFakeControls = value;
         }
      }

      public Table CreatePortletsPanel()
      {
         _tblSidePanel = new Table();
         _tblSidePanel.CellPadding = 5;
         _tblSidePanel.Width = Unit.Percentage(100);
         _tblCenterPanel = new Table();
         _tblCenterPanel.CellPadding = 5;
         _tblCenterPanel.Width = Unit.Percentage(100);

         Table tblMainPanel = new Table();
         tblMainPanel.Width = Unit.Percentage(100);
         TableRow r = new TableRow();
         tblMainPanel.Controls.Add(r);

         TableCell c = new TableCell();
         c.Width = Unit.Percentage(_intSidebarWidthInPercentage);
         c.Controls.Add(_tblSidePanel);
         r.Controls.Add(c);

         c = new TableCell();
         c.Controls.Add(_tblCenterPanel);
         r.Controls.Add(c);
         c.Width = Unit.Percentage(100 - _intSidebarWidthInPercentage);

         // Must run after both column tables are created above, because AddPortletPanel adds rows
         // to them.
         this.AddPortletsPanels();

         return tblMainPanel;
      }

      private void AddPortletsPanels()
      {
         // With no collection set, both columns stay empty.
         if (_listFakeControls != null)
         {
            foreach (FakePortletsFrameControl control in _listFakeControls)
            {
               // Only a PortletType of exactly "S" goes to the side column; every other value goes
               // to the center. PortletType must be set, because calling Equals on null throws
               // NullReferenceException.
               if (control.PortletType.Equals("S"))
               {
                  this.AddPortletPanel(control, _tblSidePanel);
               }
               else
               {
                  this.AddPortletPanel(control, _tblCenterPanel);
               }
            }
         }
      }

      /// <summary>
      /// Adds one frame control as a new row of the given column table, inside a nested full-width
      /// table whose cell carries the PortletBorder CSS class.
      /// </summary>
      private void AddPortletPanel(FakePortletsFrameControl portletWrapper, Table aTbl)
      {
         TableRow r = new TableRow();
         aTbl.Controls.Add(r);

         TableCell c = new TableCell();
         r.Controls.Add(c);

         Table t = new Table();
         t.Width = Unit.Percentage(100);
         c.Controls.Add(t);

         TableRow row11 = new TableRow();
         t.Controls.Add(row11);
         c = new TableCell();
         c.CssClass = "PortletBorder";
         row11.Controls.Add(c);
         c.Controls.Add(portletWrapper);
      }
   }
}
