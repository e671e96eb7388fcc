/*
 * Renders an editable table of an IObject's attribute values and writes edits back to that object.
 * CreateChildControls builds one row per AttrValue: a drop-down for Enum and Bool, a text box for
 * other types, plus an assigned marker, a server validator and the unit. Each input is stored in
 * one of two hashtables keyed by the attribute definition id. DoLoad fills the inputs from the
 * object on the first request, and Save reads them back, converts them by value type and hands the
 * array to SetAttrValues. Object must be set before child controls are created, because the code
 * reads it without a null check.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Sdk;
using System.Globalization;
using RaltaDor.IceNet.Sdk.Utils;
using System.Web;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public class ObjectAttributesControl : Control, INamingContainer
	{
		public ObjectAttributesControl() : base()
		{
			// Hooking Load makes the inputs get their stored values during the page's Load phase.
			Load += new EventHandler(DoLoad);
		}

		#region Public

		public IObject Object
		{
			get { return m_pObject; }
			set { m_pObject = value; }
		}

		/// <summary>
		/// Public entry point; the host calls it after validation, since DoSave parses the inputs
		/// without catching format errors.
		/// </summary>
		public void Save()
		{
			DoSave ();
		}
		#endregion

		#region Protected

		protected override void CreateChildControls()
		{
			// Get Object and create Control

			IObject pObject = this.Object;

			// Print values into table

			AttrValue[] aAttrValues = pObject.GetAttrValues();
			bool bNeedTextBox = false;

			this.Controls.Add (new LiteralControl("<table>"));

			// Headers

			this.Controls.Add (new LiteralControl("<tr class='ice_listtable'>"));
			this.Controls.Add (new LiteralControl("<th class='ice_listtable'            >" + this.Html(IceNetTexts.Attribute) + "</th>"));
			// colspan 3 spans the input, marker and validator cells, so the header lines up with
			// the five cells in each data row.
			this.Controls.Add (new LiteralControl("<th class='ice_listtable' colspan='3'>" + this.Html(IceNetTexts.Value)     + "</th>"));
			this.Controls.Add (new LiteralControl("<th class='ice_listtable'            >" + this.Html(IceNetTexts.Unit)      + "</th>"));
			this.Controls.Add (new LiteralControl("</tr>"));

			foreach (AttrValue attrValue in aAttrValues)
			{
				IAttrDef attrDef = attrValue.AttrDef;

				this.Controls.Add (new LiteralControl("<tr class='ice_listtable'>"));
				this.Controls.Add (new LiteralControl("<td class='ice_listtable'>" + this.Html(attrDef.DisplayName) + "</td>"));
				this.Controls.Add (new LiteralControl("<td class='ice_listtable'>"));

				if (attrDef.AttrType.ValueType == AttrValueType.Enum || attrDef.AttrType.ValueType == AttrValueType.Bool)
				{
					// Create drop-down list

					DropDownList listbox =  new DropDownList();
					this.Controls.Add (listbox);
					// Registering the drop-down under the definition id lets DoLoad and DoSave
					// find it later; an attribute is in exactly one of the two tables, so a lookup
					// in the other table returns null.
					m_htAttrListBoxes[attrDef.Id] = listbox;
				
					// The control ID equals the definition id, so the validator's
					// ControlToValidate can refer to it; INamingContainer keeps these IDs unique
					// within this control.
					listbox.ID = attrDef.Id;
					listbox.Style["width"] = "100%";

					// The "?" entry with an empty value sits at index 0 and stands for "not
					// assigned". Because of it, Bool uses index 1 for false and index 2 for true,
					// the indexes DoLoad selects.
					listbox.Items.Add (new ListItem("?", ""));
					
					if (attrDef.AttrType.ValueType == AttrValueType.Enum)
					{
						string[] aEnumValues = attrDef.AttrType.GetEnumValues();

						foreach (string enumValue in aEnumValues)
						{
							listbox.Items.Add(new ListItem(enumValue, enumValue));
						}
					}
					else
					{
						listbox.Items.Add(new ListItem(IceNetTexts.No, "false"));
						listbox.Items.Add(new ListItem(IceNetTexts.Yes, "true"));
					}
				}
				else
				{
					// Create text field

					TextBox texbox =  new TextBox();
					texbox.ID = attrDef.Id;
					texbox.Columns = 50;
				
					this.Controls.Add (texbox);
					m_htAttrTextBoxes[attrDef.Id] = texbox;
					bNeedTextBox = true;
				}

				this.Controls.Add (new LiteralControl("</td>"));
				this.Controls.Add (new LiteralControl("<td class='ice_listtable'>"));
				// "!" marks a value that is assigned and "?" one that is not, based on the stored
				// state when the page is built.
				this.Controls.Add (new LiteralControl(attrValue.IsValueAssigned ? "!" : "?"));
				this.Controls.Add (new LiteralControl("</td>"));
				this.Controls.Add (new LiteralControl("<td class='ice_listtable'>"));

				CustomValidator validator = new CustomValidator();
				// ASP.NET does not raise ServerValidate for an empty input unless
				// ValidateEmptyText is set. An empty field therefore passes, which matches DoSave
				// treating "" as unassigned.
				validator.ControlToValidate = attrDef.Id;
				validator.ErrorMessage = "<img src='images/yellow_flash.gif' alt=''/>";
				validator.Display = ValidatorDisplay.Dynamic;

				if (attrDef.AttrType.ValueType == AttrValueType.Integer)
				{
					validator.ServerValidate += new ServerValidateEventHandler(ValidateAttrValueInteger);
				}
				else if (attrDef.AttrType.ValueType == AttrValueType.Real)
				{
					validator.ServerValidate += new ServerValidateEventHandler(ValidateAttrValueReal);
				}
				else if (attrDef.AttrType.ValueType == AttrValueType.DateTime)
				{
					validator.ServerValidate += new ServerValidateEventHandler(ValidateAttrValueDateTime);
				}
				else
				{
					validator.ServerValidate += new ServerValidateEventHandler(ValidateAttrValueStringEnum);
				}

				this.Controls.Add (validator);
				this.Controls.Add (new LiteralControl("</td>"));
				// The unit is HTML-encoded like every other model text written into the markup.
				this.Controls.Add (new LiteralControl("<td class='ice_listtable'>" + this.Html(attrDef.AttrType.Uom.ToString()) + "</td>"));
				this.Controls.Add (new LiteralControl("</tr>"));
			}

			if (aAttrValues.Length == 0)
			{
				this.Controls.Add (new LiteralControl("<td class='ice_listtable'>(" + this.Html(WebTexts.NoItemsFound) + ")</td>"));
			}

			if (!bNeedTextBox)
			{
				// If no text boxes and only listboxes are used then they should be wider

				foreach (DropDownList listbox in m_htAttrListBoxes.Values)
				{
					listbox.Style["width"] = "auto";
				}
			}

			this.Controls.Add (new LiteralControl("</table>"));
		}

		protected void DoLoad(object sender, EventArgs e)
		{
			EnsureChildControls();

			// Values are loaded only on the first request; on postbacks, view state and posted
			// data keep the user's edits instead of overwriting them with stored values.
			if (!this.Page.IsPostBack)
			{
				IObject pObject = this.Object;

				AttrValue[] aAttrValues = pObject.GetAttrValues();

				foreach (AttrValue attrValue in aAttrValues)
				{
					IAttrDef attrDef = attrValue.AttrDef;

					// Hashtable's indexer returns null for a missing key, so this cast is null for
					// attributes shown as drop-downs, and the block below is skipped for them.
					TextBox textBox = (TextBox)m_htAttrTextBoxes[attrDef.Id];

					if (textBox != null)
					{
						string sValue = attrValue.Value.ToString();
						if (attrDef.AttrType.ValueType == AttrValueType.Real)
						{
							// Reals are written with the invariant format, for example 1.5 rather
							// than 1,5, so the invariant parse in DoSave and in the validator
							// accepts the text unchanged.
							sValue = ((double)attrValue.Value).ToString(CultureInfo.InvariantCulture.NumberFormat);
						}
						else if (attrDef.AttrType.ValueType == AttrValueType.DateTime)
						{
							// Dates go through DateTimeUtils.RenderLocal, the counterpart of the
							// ParseLocal used on save and in validation.
							sValue = DateTimeUtils.RenderLocal((DateTime)attrValue.Value);
						}

						textBox.Text = (attrValue.IsValueAssigned ? sValue : "");
					}

					DropDownList listBox = (DropDownList)m_htAttrListBoxes[attrDef.Id];

					if (listBox != null)
					{
						if (attrDef.AttrType.ValueType == AttrValueType.Enum)
						{
							// Every item is checked, so if several match, the last one wins. If
							// none matches, the selection stays at index 0, the "?" entry.
							int nIndexToSelect = 0;
							foreach (ListItem item in listBox.Items)
							{
								if ((string)attrValue.Value == item.Value)
								{
									listBox.SelectedIndex = nIndexToSelect;
								}

								nIndexToSelect ++;
							}
						}
						else
						{
							// Maps unassigned to index 0 ("?"), false to 1 and true to 2,
							// following the item order built in CreateChildControls.
							listBox.SelectedIndex = (attrValue.IsValueAssigned ? ((bool)attrValue.Value ? 2 : 1) : 0);
						}
					}
				}
			}
		}

		protected void DoSave()
		{
			// Ensures the hashtables are filled even if Save is called before the control has
			// built its children.
			EnsureChildControls();

			IObject pObject = this.Object;

			AttrValue[] aAttrValues = pObject.GetAttrValues();

			for (int nIndex=0; nIndex < aAttrValues.Length; nIndex ++)
			{
				IAttrDef attrDef = aAttrValues[nIndex].AttrDef;

				TextBox textBox = (TextBox)m_htAttrTextBoxes[attrDef.Id];

				if (textBox != null)
				{
					string sValue = textBox.Text;

					AttrValueType attrValueType = attrDef.AttrType.ValueType;

					if (attrValueType == AttrValueType.String)
					{
						aAttrValues[nIndex].Value = sValue;
					}
					else if (attrValueType == AttrValueType.Integer)
					{
						// An empty field stores 0 and is marked unassigned below; "42" becomes
						// 42L, parsed with the invariant format.
						aAttrValues[nIndex].Value = (sValue != "" ? Int64.Parse(sValue, CultureInfo.InvariantCulture.NumberFormat) : 0L);
					}
					else if (attrValueType == AttrValueType.Real)
					{
						aAttrValues[nIndex].Value = (sValue != "" ? Double.Parse(sValue, CultureInfo.InvariantCulture.NumberFormat) : 0d);
					}
					else if (attrValueType == AttrValueType.DateTime)
					{
						// An empty date stores DateTime.MinValue together with IsValueAssigned
						// false.
						aAttrValues[nIndex].Value = (sValue != "" ? DateTimeUtils.ParseLocal(sValue) : DateTime.MinValue);
					}

					// For every text-box type, assigned simply means the field was not empty, so a
					// blank string attribute becomes unassigned.
					aAttrValues[nIndex].IsValueAssigned = (sValue != "");
				}

				DropDownList listBox = (DropDownList)m_htAttrListBoxes[attrDef.Id];

				if (listBox != null)
				{
					string sValue = listBox.SelectedItem.Value;

					AttrValueType attrValueType = attrDef.AttrType.ValueType;

					if (attrValueType == AttrValueType.Enum)
					{
						aAttrValues[nIndex].Value = sValue;
					}
					else
					{
						// Only "true", in any letter case, gives true; the "?" entry and "false"
						// both give false, and IsValueAssigned below tells those two apart.
						aAttrValues[nIndex].Value = string.Equals (sValue, "true", StringComparison.OrdinalIgnoreCase);
					}

					// The "?" entry has an empty value, so choosing it clears the assignment.
					aAttrValues[nIndex].IsValueAssigned = (sValue != "");
				}
			}

			// The whole modified array is written back in a single call, including attributes that
			// were not edited.
			pObject.SetAttrValues (aAttrValues);
		}

		protected string L10n (string s)
		{
			return (BasePage.L10n(s));
		}

		protected string Html(string s)
		{
			return (HttpUtility.HtmlEncode (s));
		}

		protected void ValidateAttrValueStringEnum(object source, ServerValidateEventArgs args)
		{
			args.IsValid = true;
		}

		/// <summary>
		/// Starts out valid and becomes invalid only when parsing throws; this check parses with
		/// the current culture, while DoSave parses with the invariant format.
		/// </summary>
		protected void ValidateAttrValueInteger(object source, ServerValidateEventArgs args)
		{
			args.IsValid = true;

			try
			{
				Int64.Parse (args.Value);
			}
			catch
			{
				args.IsValid = false;
			}
		}

		/// <summary>
		/// Uses the same invariant format as DoSave, so text that passes here also parses there.
		/// </summary>
		protected void ValidateAttrValueReal(object source, ServerValidateEventArgs args)
		{
			args.IsValid = true;

			try
			{
				Double.Parse (args.Value, CultureInfo.InvariantCulture.NumberFormat);
			}
			catch
			{
				args.IsValid = false;
			}
		}

		protected void ValidateAttrValueDateTime(object source, ServerValidateEventArgs args)
		{
			args.IsValid = true;

			try
			{
				DateTimeUtils.ParseLocal (args.Value);
			}
			catch
			{
				args.IsValid = false;
			}
		}

		#endregion

		#region Private

		protected IObject m_pObject;
		/// <summary>
		/// Maps attribute definition id to the TextBox built for it in CreateChildControls.
		/// </summary>
		protected Hashtable m_htAttrTextBoxes = new System.Collections.Hashtable();
		/// <summary>
		/// Maps attribute definition id to the DropDownList built for Enum and Bool attributes.
		/// </summary>
		protected Hashtable m_htAttrListBoxes = new System.Collections.Hashtable();
		#endregion
	}
}
