/*
 * Prints and previews an AddFlow chart by exporting it to a metafile and tiling that image across
 * as many pages as its size needs. Print and Preview export the metafile and count pages with
 * GetPageCount, then one shared PrintDocument raises OnPrintPage once per page. OnPrintPage walks
 * the tiles row by row, left to right, keeping the page number and tile offsets in fields between
 * calls, and resets them after the last page. The metafile must be exported before GetPageCount
 * runs, because it reads the metafile's size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.ChartLib.ChartPrinting {
	public class ChartPrinter: Component {
		private	Container		components = null;
		private	PrintDocument	m_pPrnDoc	=	new PrintDocument();
		private	PageSetupDialog	m_pSetDlg	=	new PageSetupDialog();
		private	PrintDialog		m_pPrnDlg	=	new PrintDialog();
		private	PrintPreviewDialog	m_pPreDlg	=	new PrintPreviewDialog();
		private	Metafile		m_pMetafile;
		private	int				m_pageNumber;
		private	int				m_pagesCount;
		private	int				m_horzPagesCount;
		private	int				m_vertPagesCount;
		/// <summary>
		/// First page that is actually drawn; OnPrintPage only steps over the pages before it.
		/// </summary>
		private	int				m_startPageNumber;
		/// <summary>
		/// Top-left corner of the current tile within the chart, in hundredths of an inch, the same
		/// unit as the page margin bounds.
		/// </summary>
		private	float			m_xOffsetPrint;
		private	float			m_yOffsetPrint;
		private	bool			m_onlySelected;
		private	bool			m_includeBackcolor;
		private	bool			m_keepZoom	=	true;

		public ChartPrinter() {
			InitializeComponent();
			Reset();
		}

		private void InitializeComponent() {
			components	=	new System.ComponentModel.Container();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool KeepZoom {
			get {
				return m_keepZoom;
			}
			set {
				m_keepZoom	=	value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool OnlySelected {
			get {
				return m_onlySelected;
			}
			set {
				m_onlySelected	=	value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool IncludeBackcolor {
			get {
				return m_includeBackcolor;
			}
			set {
				m_includeBackcolor	=	value;
			}
		}

		public void Print(Lassalle.Flow.AddFlow pAddFlow) {
			// OnlySelected, IncludeBackcolor and KeepZoom are read here, so they must be set
			// before calling Print.
			m_pMetafile				=	pAddFlow.ExportMetafile(OnlySelected, IncludeBackcolor, true, KeepZoom);
			m_pagesCount			=	GetPageCount(m_pPrnDoc);
			// The dialog's upper page limit starts at the computed page count.
			m_pPrnDlg.PrinterSettings.ToPage	=	m_pagesCount;
			if (m_pPrnDlg.ShowDialog() == DialogResult.OK) {
				m_pageNumber		=	1;
				m_xOffsetPrint		=	0;
				m_yOffsetPrint		=	0;
				m_pPrnDoc.DocumentName	=	"Chart";
				// For a range of 2 to 4, printing starts at page 2 and the count becomes 4 - 2 + 1
				// = 3.
				switch (m_pPrnDlg.PrinterSettings.PrintRange) {
					case PrintRange.AllPages:
						m_startPageNumber	=	1;
						break;
					case PrintRange.SomePages:
						m_startPageNumber	=	m_pPrnDlg.PrinterSettings.FromPage;
						m_pagesCount		=	m_pPrnDlg.PrinterSettings.ToPage - m_startPageNumber + 1;
						break;
				}
				m_pPrnDoc.Print();
			}
		}

		public void Preview(Lassalle.Flow.AddFlow pAddFlow) {
			// Preview ignores OnlySelected, IncludeBackcolor and KeepZoom and always starts at
			// page 1.
			m_pMetafile			=	pAddFlow.ExportMetafile(false, false, true);
			m_pagesCount		=	GetPageCount(m_pPrnDoc);
			m_pageNumber		=	1;
			m_startPageNumber	=	1;
			m_xOffsetPrint		=	0;
			m_yOffsetPrint		=	0;
			m_pPreDlg.ShowDialog();
		}

		public void PageSetup() {
			// In metric regions the margins are scaled by 2.54 before the dialog opens; if the
			// dialog is cancelled they are divided back, so 100 becomes 254 and returns to 100.
			// Values are rounded to whole units, so a round trip can differ by one.
			if (RegionInfo.CurrentRegion.IsMetric) {
				m_pSetDlg.PageSettings.Margins.Top =
					Convert.ToInt32(m_pSetDlg.PageSettings.Margins.Top * 2.54);
				m_pSetDlg.PageSettings.Margins.Bottom =
					Convert.ToInt32(m_pSetDlg.PageSettings.Margins.Bottom * 2.54);
				m_pSetDlg.PageSettings.Margins.Left =
					Convert.ToInt32(m_pSetDlg.PageSettings.Margins.Left * 2.54);
				m_pSetDlg.PageSettings.Margins.Right =
					Convert.ToInt32(m_pSetDlg.PageSettings.Margins.Right * 2.54);
			}
			if (m_pSetDlg.ShowDialog() != DialogResult.OK) {
				if (RegionInfo.CurrentRegion.IsMetric) {
					m_pSetDlg.PageSettings.Margins.Top =
						Convert.ToInt32(m_pSetDlg.PageSettings.Margins.Top / 2.54);
					m_pSetDlg.PageSettings.Margins.Bottom =
						Convert.ToInt32(m_pSetDlg.PageSettings.Margins.Bottom / 2.54);
					m_pSetDlg.PageSettings.Margins.Left =
						Convert.ToInt32(m_pSetDlg.PageSettings.Margins.Left / 2.54);
					m_pSetDlg.PageSettings.Margins.Right =
						Convert.ToInt32(m_pSetDlg.PageSettings.Margins.Right / 2.54);
				}
			}
		}

		private void Reset() {
			// The one PrintDocument is shared by all three dialogs, so settings chosen in
			// PageSetup apply to Print and Preview; this handler is attached once, from the
			// constructor.
			m_pPrnDoc.PrintPage	+=	new PrintPageEventHandler(OnPrintPage);
			m_pSetDlg.Document	=	m_pPrnDoc;
			m_pPreDlg.Document	=	m_pPrnDoc;
			m_pPrnDlg.Document	=	m_pPrnDoc;
			m_pPrnDlg.AllowSomePages	=	true;
			m_pPrnDlg.PrinterSettings.FromPage	=	1;
			m_pPrnDlg.PrinterSettings.ToPage	=	m_pPrnDlg.PrinterSettings.MaximumPage;
		}

		private void OnPrintPage(object obj, PrintPageEventArgs ppea) {
			float metaDpiX	=	m_pMetafile.GetMetafileHeader().DpiX;
			float metaDpiY	=	m_pMetafile.GetMetafileHeader().DpiY;

			// Pages before the start page are skipped by advancing the tile offsets exactly as a
			// printed page would, without drawing anything.
			while (m_pageNumber < m_startPageNumber) {
				// Pixels divided by DPI and multiplied by 100 give hundredths of an inch; for
				// example, 1700 pixels at 96 DPI gives 1770.
				int	metaWidth	=	(int)(m_pMetafile.Width * 100 / metaDpiX);
				int metaHeight	=	(int)(m_pMetafile.Height * 100 / metaDpiY);
				// Move one margin width to the right while the next tile still starts inside the
				// chart, otherwise wrap to the left edge of the next row; on the last tile the
				// offsets stay unchanged.
				if (m_xOffsetPrint + ppea.MarginBounds.Width < metaWidth)
					m_xOffsetPrint	+=	ppea.MarginBounds.Width;
				else if (m_yOffsetPrint + ppea.MarginBounds.Height < metaHeight) {
					m_xOffsetPrint	=	0;
					m_yOffsetPrint	+=	ppea.MarginBounds.Height;
				}
				m_pageNumber++;
			}
			if (m_pageNumber >= m_startPageNumber) {	
				Graphics	g	=	ppea.Graphics;
				RectangleF	rcDest;
				// When the clip origin is not negative, the margin rectangle is shifted left and
				// up by half the difference between the page size and the visible area, which is
				// half the unprintable border on each side.
				if (g.VisibleClipBounds.X < 0)
					rcDest	=	ppea.MarginBounds;
				else {
					rcDest = new RectangleF(
						ppea.MarginBounds.Left -
						(ppea.PageBounds.Width - g.VisibleClipBounds.Width) / 2,
						ppea.MarginBounds.Top -
						(ppea.PageBounds.Height - g.VisibleClipBounds.Height) / 2,
						ppea.MarginBounds.Width,
						ppea.MarginBounds.Height);
				}

				RectangleF rcSource =	new RectangleF(
					m_xOffsetPrint,
					m_yOffsetPrint,
					rcDest.Width,
					rcDest.Height);
				// Converts the source rectangle from hundredths of an inch to metafile pixels; an
				// offset of 650 at 96 DPI becomes 624 pixels.
				rcSource.X			=	rcSource.X * metaDpiX / 100;
				rcSource.Y			=	rcSource.Y * metaDpiY / 100;
				rcSource.Width		=	rcSource.Width * metaDpiX / 100;
				rcSource.Height		=	rcSource.Height * metaDpiY / 100;
				g.DrawImage(m_pMetafile, rcDest, rcSource, GraphicsUnit.Pixel);
				
				// Drawing page number and page border
				Rectangle rcRect	=	Rectangle.Round(rcDest);
				// Inflating by one places the dashed border just outside the drawn tile.
				rcRect.Inflate(1, 1);
				Pen pen = new Pen(Color.Black);
				pen.DashStyle = DashStyle.Dash;
				g.DrawRectangle(pen, rcRect);
				
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				string pageStr	=	"- page " + m_pageNumber.ToString() + " -";
				Font pageFont	=	new Font("Times New Roman", 12);
				g.DrawString(pageStr, pageFont, Brushes.Black, 
					rcRect.Left + rcRect.Width/2, rcRect.Bottom + 4, format);

			}	// if (m_pageNumber >= m_startPageNumber)

			// Setting up coordinates of the next page
			m_pageNumber++;
			// With a start of 2 and a count of 3, pages 2, 3 and 4 print, and HasMorePages becomes
			// false once the number reaches 5.
			ppea.HasMorePages	=	(m_pageNumber < m_startPageNumber + m_pagesCount);
			if (ppea.HasMorePages) {
				int	metaWidth	=	(int)(m_pMetafile.Width * 100 / metaDpiX);
				int metaHeight	=	(int)(m_pMetafile.Height * 100 / metaDpiY);
				if (m_xOffsetPrint + ppea.MarginBounds.Width < metaWidth)
					m_xOffsetPrint	+=	ppea.MarginBounds.Width; 
				else if (m_yOffsetPrint + ppea.MarginBounds.Height < metaHeight) {
					m_xOffsetPrint	=	0;
					m_yOffsetPrint	+=	ppea.MarginBounds.Height;
				}
			}
			else {
				// Reporting complete. Restore global variables
				m_pageNumber	=	1;
				m_startPageNumber	=	1;
				m_xOffsetPrint	=	0;
				m_yOffsetPrint	=	0;
				// Recounting with the current default page settings leaves the fields ready for
				// another print or preview of the same metafile.
				m_pagesCount	=	GetPageCount(m_pPrnDoc);
			}
		}

		/// <summary>
		/// Counts pages as columns times rows: the chart size divided by the printable area (page
		/// bounds minus margins, both in hundredths of an inch), rounded up. A 1770 by 1041 chart
		/// on a 650 by 900 area gives 3 columns and 2 rows, so 6 pages. A zero width or height
		/// yields 0.
		/// </summary>
		private int GetPageCount(PrintDocument m_pPrnDoc) {
			PageSettings	rPageSettings	=	m_pPrnDoc.PrinterSettings.DefaultPageSettings;
			
			m_horzPagesCount	=	0;
			m_vertPagesCount	=	0;

			float metaDpiX	=	m_pMetafile.GetMetafileHeader().DpiX;
			float metaDpiY	=	m_pMetafile.GetMetafileHeader().DpiY;
			int	metaWidth	=	(int)(m_pMetafile.Width * 100 / metaDpiX);
			int metaHeight	=	(int)(m_pMetafile.Height * 100 / metaDpiY);

			int pageWidth	=	rPageSettings.Bounds.Width - 
				rPageSettings.Margins.Left - rPageSettings.Margins.Right;
			int pageHeight	=	rPageSettings.Bounds.Height -
				rPageSettings.Margins.Top - rPageSettings.Margins.Bottom;

			if ((pageWidth != 0) && (pageHeight != 0)) {
				int horzPages	=	metaWidth / pageWidth;
				if (metaWidth % pageWidth > 0)
					horzPages++;
				int vertPages	=	metaHeight / pageHeight;
				if (metaHeight % pageHeight > 0)
					vertPages++;

				m_horzPagesCount	=	horzPages;
				m_vertPagesCount	=	vertPages;
			}
			return (m_horzPagesCount*m_vertPagesCount);
		}
	}
}
