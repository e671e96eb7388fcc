/*
 * Declares the contract that ReportParamsControl implements: set the parameters, read typed
 * values, and reach each row's parameter, cells, inputs and validator factory. The file also
 * declares an event delegate and an internal enum.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Reporting;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.Reporting.UI
{
	public delegate void DynamicEnumReportParamsControlEventHandler(object sender, DynamicEnumReportParamsControlEventArgs e);

	public interface IReportParamsControl
	{
		/// <summary>
		/// In ReportParamsControl, attaching a handler makes the control skip its own validators.
		/// </summary>
		event EventHandler RenderingFinished;
		ReportParam[] ReportParams
		{
			set;
		}
		ReportParamValue[] ReportParamValues
		{
			get;
		}
		IceNetTable Table
		{
			get;
		}
		
		ReportParam GetReportParam(TableRow pRow);

		TableCell GetPickerCell(TableRow pRow);

		TableCell GetValidatorCell(TableRow pRow);

		TextBox GetValueControl(TableRow pRow);

		DropDownList GetEnumValueControl(TableRow pRow);

		TextBox GetDisplayValueControl(TableRow pRow);

		CustomValidator GetCustomValidator(TextBox pControl, ReportParam pReportParam);
	}

	internal enum ReportParamDescription
	{
		Report,
		ReportParamName,
		PredefinedDisplayValue,
		PredefinedValue
	}
}
