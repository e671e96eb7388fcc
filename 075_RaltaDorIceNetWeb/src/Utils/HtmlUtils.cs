using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Web.Utils
{
  /// <summary>
  /// Provides static HTML helper methods.
  /// </summary>
  public static class HtmlUtils
  {
    /// <summary>
    /// A ScriptReference identifies a reference to both client-script library as well
    /// as to a Web server control.
    /// </summary>
    /// <param name="resource">The resource.</param>
    /// <param name="minified">if set to <c>true</c> [minified].</param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentException">Wrong ScriptResource value.</exception>
    public static ScriptReference GetScriptReference(ScriptResource resource, bool minified)
    {
      ScriptReference vScriptReference = null;

      if (resource == ScriptResource.JQuery)
      {
        // The first argument is the manifest resource name and must match the embedded file
        // exactly, so renaming or upgrading the script file means updating both strings.
        vScriptReference = minified ? new ScriptReference("RaltaDor.IceNet.Web.UI.Script.jquery-3.4.0.min.js", typeof(JQueryReference).Assembly.FullName) :
                                      new ScriptReference("RaltaDor.IceNet.Web.UI.Script.jquery-3.4.0.js", typeof(JQueryReference).Assembly.FullName);
      }
      else if (resource == ScriptResource.JQueryUI)
      {
        vScriptReference = minified ? new ScriptReference("RaltaDor.IceNet.Web.UI.Script.jquery-ui-1.12.1.custom.min.js", typeof(JQueryReference).Assembly.FullName) :
                                      new ScriptReference("RaltaDor.IceNet.Web.UI.Script.jquery-ui-1.12.1.custom.js", typeof(JQueryReference).Assembly.FullName);
      }
      else
      {
        // Only JQuery and JQueryUI are handled, so a new ScriptResource member ends up here until
        // a branch is added for it.
        throw new ArgumentException("Wrong ScriptResource value.");
      }

      return vScriptReference;
    }

    /// <summary>
    /// Adds script reference to the Scripts collection of the <see cref="T:System.Web.UI.ScriptManager" /> object.
    /// </summary>
    /// <param name="pScriptManager">The script manager.</param>
    /// <param name="resource">The resource.</param>
    public static void AddScriptReference(ScriptManager pScriptManager, ScriptResource resource)
    {
      // Debug script mode gets the readable file. Every other mode gets the minified one.
      if (pScriptManager.ScriptMode == ScriptMode.Debug)
      {
        pScriptManager.Scripts.Add(GetScriptReference(resource, false));
      }
      else
      {
        pScriptManager.Scripts.Add(GetScriptReference(resource, true));
      }
    }

    /// <summary>
    /// Creates HTML table with specified controls aligned vertically.
    /// </summary>
    /// <param name="aControls">The controls.</param>
    /// <returns></returns>
    public static Table CreateVerticalAlignmentTable(params Control[] aControls)
    {
      Table vTable = new Table();
      // The table and each cell request 100% width, so the browser shares the row among the cells.
      vTable.Style["width"] = "100%";

      TableRow vTableRow = new TableRow();
      vTable.Rows.Add(vTableRow);

      // Every control goes into its own cell of one row. An empty array gives a table with one
      // empty row.
      foreach (Control vControl in aControls)
      {
        TableCell vTableCell = new TableCell();
        vTableRow.Cells.Add(vTableCell);
        vTableCell.Style["width"] = "100%";
        vTableCell.Style["vertical-align"] = "middle";
        vTableCell.Controls.Add(vControl);
      }

      return vTable;
    }

    /// <summary>
    /// Calculates page-steps suitable for some paging placed on a web page depending on
    /// specified parameters given.
    /// </summary>
    /// <param name="currentOffset">Offset of the items set currently displayed.</param>
    /// <param name="pageSize">Page size - how many items are displayed on one page.</param>
    /// <param name="useSimplePaging">Indicates if simple paging - previous, next - is to be used.</param>
    /// <param name="itemsCount">Total  items count - necessary only in not-simple mode.</param>
    /// <returns>Array of page steps for a web paging.</returns>
    /// <exception cref="System.ArgumentException">
    /// Paging Offset must be non-negative.;currentOffset
    /// or
    /// Page Sizet must be greater than 0.;pageSize
    /// or
    /// Items Count must be non-negative.;itemsCount
    /// </exception>
    public static PageStep[] CalculatePageSteps(int currentOffset, int pageSize, bool useSimplePaging, int itemsCount)
    {
      // The argument checks run before any step is built, so invalid input never returns a partial
      // array.
      if (currentOffset < 0)
      {
        throw new ArgumentException("Paging Offset must be non-negative.", "currentOffset");
      }

      if (pageSize < 1)
      {
        throw new ArgumentException("Page Sizet must be greater than 0.", "pageSize");
      }

      // Simple mode ignores itemsCount, so any value is accepted there.
      if (!useSimplePaging && itemsCount < 0)
      {
        throw new ArgumentException("Items Count must be non-negative.", "itemsCount");
      }

      List<PageStep> pageStepList = new List<PageStep>();

      // The page number starts at 1 and drops any remainder. For example, offset 25 with page size
      // 10 gives page 3.
      int currentPageNumber = currentOffset / pageSize + 1;

      if (useSimplePaging)
      {
        // Simple mode has no total, so Next is always added, and only the first page, the current
        // page and Previous can be shown.
        if (currentPageNumber > 1)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Previous, PageNumber = currentPageNumber - 1, Offset = (currentPageNumber - 2) * pageSize });
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = 1, Offset = 0 });

          // On page 2, page 1 sits right before the current page, so the separator only goes in
          // from page 3 on.
          if (currentPageNumber > 2)
          {
            pageStepList.Add(new PageStep { PageStepType = PageStepType.Separator });
          }
        }

        pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = currentPageNumber, Offset = (currentPageNumber - 1) * pageSize, IsCurrent = true });

        pageStepList.Add(new PageStep { PageStepType = PageStepType.Next, PageNumber = currentPageNumber + 1, Offset = currentPageNumber * pageSize });
      }
      else
      {
        // The division rounds up. For example, 95 items at 10 per page give 10 pages, and 0 items
        // give 0 pages, so neither Next nor the neighbours after the current page appear. A very
        // large itemsCount can overflow this sum.
        int totalPagesCount = (itemsCount + pageSize - 1) / pageSize;

        if (currentPageNumber > 1)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Previous, PageNumber = currentPageNumber - 1, Offset = (currentPageNumber - 2) * pageSize });
        }

        // From page 5 on, page 1 is no longer among the three numbers before the current page, so
        // it is shown on its own with a separator.
        if (currentPageNumber >= 5)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = 1, Offset = 0 });
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Separator });
        }

        // For pages 100 and up, one magnitude below the current is added. For example, page 345
        // gives Log10 = 2, so page 10.
        if (currentPageNumber >= 100)
        {
          int pageStepVal = (int)Math.Pow(10, (int)Math.Log10(currentPageNumber) - 1);
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = pageStepVal, Offset = (pageStepVal - 1) * pageSize });
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Separator });
        }

        // This adds the power of ten at or below the current page, when it is more than three
        // pages back. For example, page 26 adds page 10, but page 12 adds nothing because 10 is
        // not below 9.
        if (currentPageNumber >= 10)
        {
          int pageStepVal = (int)Math.Pow(10, (int)Math.Log10(currentPageNumber));
          if (pageStepVal < currentPageNumber - 3)
          {
            pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = pageStepVal, Offset = (pageStepVal - 1) * pageSize });
            pageStepList.Add(new PageStep { PageStepType = PageStepType.Separator });
          }
        }

        // Up to three pages before the current one follow. Each block checks that its page is at
        // least 1.
        if (currentPageNumber >= 4)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = currentPageNumber - 3, Offset = (currentPageNumber - 3 - 1) * pageSize });
        }

        if (currentPageNumber >= 3)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = currentPageNumber - 2, Offset = (currentPageNumber - 2 - 1) * pageSize });
        }

        if (currentPageNumber >= 2)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = currentPageNumber - 1, Offset = (currentPageNumber - 1 - 1) * pageSize });
        }

        pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = currentPageNumber, Offset = (currentPageNumber - 1) * pageSize, IsCurrent = true });

        // Up to three following pages are added, and only while they exist within totalPagesCount.
        if (currentPageNumber + 1 <= totalPagesCount)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = currentPageNumber + 1, Offset = (currentPageNumber + 1 - 1) * pageSize });
        }

        if (currentPageNumber + 2 <= totalPagesCount)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = currentPageNumber + 2, Offset = (currentPageNumber + 2 - 1) * pageSize });
        }

        if (currentPageNumber + 3 <= totalPagesCount)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = currentPageNumber + 3, Offset = (currentPageNumber + 3 - 1) * pageSize });
        }

        // When more pages lie beyond current + 3, a separator is added, then either the next power
        // of ten or the last page. For example, page 26 of 100 gives 100, which is not below 100,
        // so the last page 100 is used. Page 26 of 500 gives page 100.
        if (currentPageNumber + 3 < totalPagesCount)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Separator });

          int pageStepVal = (int)Math.Pow(10, (int)Math.Log10(currentPageNumber) + 1);
          if (pageStepVal > currentPageNumber + 3 && pageStepVal < totalPagesCount)
          {
            pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = pageStepVal, Offset = (pageStepVal - 1) * pageSize });
          }
          else
          {
            pageStepList.Add(new PageStep { PageStepType = PageStepType.Number, PageNumber = totalPagesCount, Offset = (totalPagesCount - 1) * pageSize });
          }
        }

        // There is no Next on the last page, or when there are no pages at all.
        if (currentPageNumber < totalPagesCount)
        {
          pageStepList.Add(new PageStep { PageStepType = PageStepType.Next, PageNumber = currentPageNumber + 1, Offset = currentPageNumber * pageSize });
        }
      }

      return pageStepList.ToArray();
    }

    /// <summary>
    /// Enumeration type containg identifiers of predefined script resources that
    /// can be easily included in ScriptReference.
    /// </summary>
    public enum ScriptResource
    {
      JQuery,
      JQueryUI,
    }

    /// <summary>
    /// Structure describing one step in a paging depending on what type it is.
    /// </summary>
    public struct PageStep
    {
      /// <summary>
      /// Separator steps set only PageStepType, so their PageNumber and Offset stay 0.
      /// </summary>
      public PageStepType PageStepType;
      public int PageNumber;
      public bool IsCurrent;
      /// <summary>
      /// Offset is always (PageNumber - 1) * pageSize for numbered, Previous and Next steps.
      /// </summary>
      public int Offset;
    }

    /// <summary>
    /// Enumeration type containing pagination step types.
    /// </summary>
    public enum PageStepType
    {
      Previous,
      Number,
      Separator,
      Next
    }
  }
}
