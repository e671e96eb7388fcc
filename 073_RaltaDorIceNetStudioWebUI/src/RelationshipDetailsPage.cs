/*
 * Shows one relationship, chosen by the "rid" request parameter, with its description and an
 * editable table of its attribute values. Page_Init builds the table on every request, adding one
 * input control and one CustomValidator per attribute value. It records each input in
 * aAttrTextBoxes or aAttrListBoxes under the attribute definition id. Page_Load fills those
 * controls on the first load only, and SubmitAttributesBtn_Click reads them back through the same
 * tables. Between requests the relationship id travels in a hidden field, and every change handler
 * checks write rights on the folders of both related objects, runs its change through
 * Repository.ExecuteTransaction and then redirects.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Studio.Web.UI
{
  public class RelationshipDetailsPage : BasePage
  {
    protected HtmlInputHidden htmlRelId;
    protected HtmlTextArea htmlUpdateDescr;
    protected Button htmlBtnUpdate;
    protected Button htmlBtnDelete;
    protected HtmlGenericControl htmlAttributesContainer;
    protected Button htmlBtnSubmitAttributes;
    protected Label htmlLblAttrValueError;

    protected override void OnInit(EventArgs e) {
      this.Init += new EventHandler(Page_Init);
      this.Load += new EventHandler(Page_Load);
      base.OnInit(e);
    }
    
    /// <summary>
    /// The controls are rebuilt in Init, postbacks included, so they exist with the same IDs when
    /// ASP.NET restores posted values and runs the validators. "rid" is read from the query because
    /// the hidden field's posted value is not yet loaded here.
    /// </summary>
    public void Page_Init(Object sender, EventArgs E) {
      IRelationship pRel = Repository.GetRelationship(Request.Params["rid"]);

      RelAttrValue[] aRelAttrValues = pRel.GetAttrValues();
      // Becomes true once any attribute is shown as a text box. After the loop it decides the
      // width of the drop-down lists.
      bool bAttrTypeList = false;

      htmlAttributesContainer.Controls.Add(new LiteralControl("<table>"));

      htmlAttributesContainer.Controls.Add(new LiteralControl("<tr>"));
      htmlAttributesContainer.Controls.Add(new LiteralControl(@"<td class='pdtTabHeadCell'            ><span class='pdtTabHeadText'>" + Html(IceNetTexts.Attribute) + "</span></td>"));
      htmlAttributesContainer.Controls.Add(new LiteralControl(@"<td class='pdtTabSepCell'             ></td>"));
      htmlAttributesContainer.Controls.Add(new LiteralControl(@"<td class='pdtTabHeadCell' colspan='4'><span class='pdtTabHeadText'>" + Html(IceNetTexts.Value    ) + "</span></td>"));
      htmlAttributesContainer.Controls.Add(new LiteralControl(@"<td class='pdtTabSepCell'             ></td>"));
      htmlAttributesContainer.Controls.Add(new LiteralControl(@"<td class='pdtTabHeadCell'            ><span class='pdtTabHeadText'>" + Html(IceNetTexts.Unit     ) + "</span></td>"));
      htmlAttributesContainer.Controls.Add(new LiteralControl("</tr>"));

      foreach (RelAttrValue oRelAttrValue in aRelAttrValues) {
        IRelAttrDef pRelAttrDef = oRelAttrValue.AttrDef;

        htmlAttributesContainer.Controls.Add(new LiteralControl("<tr>"));

        htmlAttributesContainer.Controls.Add(new LiteralControl("<td><span>" + Html(pRelAttrDef.DisplayName) + "</span></td>"));
        htmlAttributesContainer.Controls.Add(new LiteralControl("<td class='pdtTabSepCell'></td>"));

        htmlAttributesContainer.Controls.Add(new LiteralControl("<td>"));

        // Enum and Bool attributes get a drop-down list and every other value type a 50-column
        // text box. Both use the attribute definition id as control ID, which the validator and
        // the hashtable lookups depend on.
        if (pRelAttrDef.AttrType.ValueType == AttrValueType.Enum || pRelAttrDef.AttrType.ValueType == AttrValueType.Bool) {
          DropDownList htmlAttrListBox = new DropDownList();
          htmlAttributesContainer.Controls.Add(htmlAttrListBox);
          aAttrListBoxes[pRelAttrDef.Id] = htmlAttrListBox;

          htmlAttrListBox.ID = pRelAttrDef.Id;
          htmlAttrListBox.Style["width"] = "100%";
          // The first item "?" with an empty value stands for "no value assigned". Page_Load and
          // SubmitAttributesBtn_Click rely on it being at index 0.
          htmlAttrListBox.Items.Add(new ListItem("?", ""));
          if (pRelAttrDef.AttrType.ValueType == AttrValueType.Enum) {

            string[] aEnumValues = pRelAttrDef.AttrType.GetEnumValues();
            foreach (string EnumValue in aEnumValues) {
              htmlAttrListBox.Items.Add(new ListItem(EnumValue, EnumValue));
            }
          }
          else if (pRelAttrDef.AttrType.ValueType == AttrValueType.Bool) {
            // Bool lists thus hold "?" at index 0, No ("false") at index 1 and Yes ("true") at
            // index 2, the order Page_Load uses when it selects by index.
            htmlAttrListBox.Items.Add(new ListItem(IceNetTexts.No, "false"));
            htmlAttrListBox.Items.Add(new ListItem(IceNetTexts.Yes, "true"));
          }
        }
        else {
          TextBox htmlAttrTextBox = new TextBox();
          htmlAttrTextBox.ID = pRelAttrDef.Id;
          htmlAttrTextBox.Columns = 50;
          htmlAttributesContainer.Controls.Add(htmlAttrTextBox);
          aAttrTextBoxes[pRelAttrDef.Id] = htmlAttrTextBox;

          bAttrTypeList = true;
        }

        htmlAttributesContainer.Controls.Add(new LiteralControl("</td>"));
        htmlAttributesContainer.Controls.Add(new LiteralControl("<td>"));
        // Marker column: "!" when the attribute has an assigned value, "?" when not.
        htmlAttributesContainer.Controls.Add(new LiteralControl(oRelAttrValue.IsValueAssigned ? "!" : "?"));
        htmlAttributesContainer.Controls.Add(new LiteralControl("</td>"));
        htmlAttributesContainer.Controls.Add(new LiteralControl("<td class='pdtTabSepCell'></td>"));
        htmlAttributesContainer.Controls.Add(new LiteralControl("<td>"));

        // The validator checks the control with the same ID. By default a CustomValidator does not
        // raise ServerValidate for empty input, so an empty field always passes and is later
        // stored as unassigned.
        CustomValidator htmlAttrValueValidator = new CustomValidator();
        htmlAttrValueValidator.ControlToValidate = pRelAttrDef.Id;
        // The ErrorMessage is rendered as markup, so an invalid field is flagged by this image
        // rather than by text.
        htmlAttrValueValidator.ErrorMessage = "<img src='images/yellow_flash.gif' alt=''/>";
        htmlAttrValueValidator.Display = ValidatorDisplay.Dynamic;
        if (pRelAttrDef.AttrType.ValueType == AttrValueType.Integer) {
          htmlAttrValueValidator.ServerValidate += new ServerValidateEventHandler(this.ValidateAttrValueInteger);
        }
        else if (pRelAttrDef.AttrType.ValueType == AttrValueType.Real) {
          htmlAttrValueValidator.ServerValidate += new ServerValidateEventHandler(this.ValidateAttrValueReal);
        }
        else if (pRelAttrDef.AttrType.ValueType == AttrValueType.DateTime) {
          htmlAttrValueValidator.ServerValidate += new ServerValidateEventHandler(this.ValidateAttrValueDatetime);
        }
        else {
          // Strings, enums and bools use a handler that accepts any input.
          htmlAttrValueValidator.ServerValidate += new ServerValidateEventHandler(this.ValidateAttrValueStringEnum);
        }
        htmlAttributesContainer.Controls.Add(htmlAttrValueValidator);
        
        htmlAttributesContainer.Controls.Add(new LiteralControl("</td>"));
        htmlAttributesContainer.Controls.Add(new LiteralControl("<td class='pdtTabSepCell'></td>"));

        htmlAttributesContainer.Controls.Add(new LiteralControl("<td><span>" + Html(pRelAttrDef.AttrType.Uom.ToString()) + "</span></td>"));
        htmlAttributesContainer.Controls.Add(new LiteralControl("</tr>"));
      }

      // With no attribute values, a single placeholder cell with the "no items" text is written
      // after the header row.
      if (aRelAttrValues.Length == 0) {
        htmlAttributesContainer.Controls.Add(new LiteralControl("<td>(" + Html(WebTexts.NoItemsFound) + ")</td>"));
      }
      // When every attribute uses a drop-down list, the lists get automatic width instead of 100%.
      if (!bAttrTypeList) {
        foreach (DropDownList htmlAttrListBox in aAttrListBoxes.Values) {
          htmlAttrListBox.Style["width"] = "auto";
        }
      }

      htmlAttributesContainer.Controls.Add(new LiteralControl("</table>"));
    }

    /// <summary>
    /// Both tables are keyed by attribute definition id, filled in Page_Init and read in Page_Load
    /// and SubmitAttributesBtn_Click. As field initializers they already exist when Init runs.
    /// </summary>
    protected Hashtable aAttrTextBoxes = new Hashtable();
    protected Hashtable aAttrListBoxes = new Hashtable();
    public void Page_Load(Object sender, EventArgs E) {
      if (!IsPostBack) {
        htmlRelId.Value = Request.Params["rid"];
      }
      // On postbacks the id comes from the hidden field's posted value, which is available by the
      // time Load runs.
      IRelationship pRel = Repository.GetRelationship(htmlRelId.Value);

      if (!IsPostBack) {
        RelAttrValue[] aRelAttrValues = pRel.GetAttrValues();
        foreach (RelAttrValue oRelAttrValue in aRelAttrValues) {
          IRelAttrDef pRelAttrDef = oRelAttrValue.AttrDef;

          TextBox htmlAttrTextBox = (TextBox)aAttrTextBoxes[pRelAttrDef.Id];
          if (htmlAttrTextBox != null) {
            string sValue = oRelAttrValue.Value.ToString();
            // Real values are formatted with the invariant culture so that the invariant parse on
            // validation and submit reads them back. DateTime values use RenderLocal, the
            // counterpart of the ParseLocal used when reading back.
            if (pRelAttrDef.AttrType.ValueType == AttrValueType.Real) {
              sValue = ((double)oRelAttrValue.Value).ToString(CultureInfo.InvariantCulture.NumberFormat);
            }
            else if (pRelAttrDef.AttrType.ValueType == AttrValueType.DateTime) {
              sValue = DateTimeUtils.RenderLocal((DateTime)oRelAttrValue.Value);
            }

            // An unassigned value shows an empty box, whatever value is stored.
            htmlAttrTextBox.Text = oRelAttrValue.IsValueAssigned ? sValue : "";
          }
          DropDownList htmlAttrListBox = (DropDownList)aAttrListBoxes[pRelAttrDef.Id];
          if (htmlAttrListBox != null) {
            if (pRelAttrDef.AttrType.ValueType == AttrValueType.Enum) {
              // Selects the item whose value equals the stored value's string form. If nothing
              // matches, the list keeps its default first item "?".
              int num = 0;
              foreach (ListItem oListItem in htmlAttrListBox.Items) {
                if (oRelAttrValue.Value.ToString() == oListItem.Value) {
                  htmlAttrListBox.SelectedIndex = num;
                }
                num++;
              }
            }
            else {
              // Example: an assigned true selects index 2 (Yes), an assigned false selects index 1
              // (No), and an unassigned value selects index 0 ("?").
              htmlAttrListBox.SelectedIndex = oRelAttrValue.IsValueAssigned ? (((bool)oRelAttrValue.Value) ? 2 : 1) : 0;
            }
          }
        }
      }

      if (!IsPostBack) {
        htmlUpdateDescr.Value = pRel.Description;
      }
    }

    public void SubmitAttributesBtn_Click(Object sender, EventArgs e) {
      // When any validator failed, an error text is shown and nothing is stored. The page renders
      // again with the user's posted input.
      if (!Page.IsValid) {
        htmlLblAttrValueError.Text = Html(WebTexts.InvalidAttributeValue);
        return;
      }
      else {
        htmlLblAttrValueError.Text = "";
      }

      IRelationship pRel = this.Repository.GetRelationship(htmlRelId.Value);

      // Editing a relationship requires write rights on the folders of both the From object and
      // the To object.
      CheckAuthorization(pRel.GetObject(Direction.From).Folder, AuthorizationLevel.Write);
      CheckAuthorization(pRel.GetObject(Direction.To  ).Folder, AuthorizationLevel.Write);

      // Values are changed in the array returned by GetAttrValues and then written back in one
      // SetAttrValues call inside the transaction.
      RelAttrValue[] aAttrValues = pRel.GetAttrValues();
      for (int i = 0; i < aAttrValues.Length; i++) {
        IRelAttrDef pAttrDef = aAttrValues[i].AttrDef;

        TextBox htmlAttrTextBox = (TextBox)aAttrTextBoxes[pAttrDef.Id];
        if (htmlAttrTextBox != null) {
          string sAttrValue = htmlAttrTextBox.Text;

          switch (pAttrDef.AttrType.ValueType) {
            case AttrValueType.String:
              aAttrValues[i].Value = sAttrValue;
              break;

            case AttrValueType.Integer:
              // An empty box stores 0 for numbers and DateTime.MinValue for dates, with
              // IsValueAssigned then set false, so these defaults mark an absent value. Example:
              // "12" stores 12 with IsValueAssigned true, while "" stores 0 with IsValueAssigned
              // false.
              aAttrValues[i].Value = sAttrValue != "" ? Int64.Parse(sAttrValue, CultureInfo.InvariantCulture.NumberFormat) : 0;
              break;

            case AttrValueType.Real:
              aAttrValues[i].Value = sAttrValue != "" ? Double.Parse(sAttrValue, CultureInfo.InvariantCulture.NumberFormat) : 0;
              break;

            case AttrValueType.DateTime:
              aAttrValues[i].Value = sAttrValue != "" ? DateTimeUtils.ParseLocal(sAttrValue) : DateTime.MinValue;
              break;
          }
          aAttrValues[i].IsValueAssigned = (sAttrValue != "");
        }

        DropDownList htmlAttrListBox = (DropDownList)aAttrListBoxes[pAttrDef.Id];
        if (htmlAttrListBox != null) {
          // The "?" item posts an empty value, which makes IsValueAssigned false.
          string sAttrValue = htmlAttrListBox.SelectedItem.Value;

          switch (pAttrDef.AttrType.ValueType) {
            case AttrValueType.Enum:
              aAttrValues[i].Value = sAttrValue;
              break;

            case AttrValueType.Bool:
            default:
              // A value is true only when the selected value is "true" in any casing, so "?" and
              // "false" both store false.
              aAttrValues[i].Value = (sAttrValue.ToLower() == "true");
              break;
          }
          aAttrValues[i].IsValueAssigned = (sAttrValue != "");
        }
      }

      Repository.ExecuteTransaction(new Transactional(delegate() {
        pRel.SetAttrValues(aAttrValues);
      }));

      this.Response.Redirect("relationship_details.aspx?rid=" + IceNetWebPage.Url(pRel.Id)); 
    }

    public void UpdateBtn_Click(Object sender, EventArgs e) {
      IRelationship pRel = this.Repository.GetRelationship(htmlRelId.Value);

      CheckAuthorization(pRel.GetObject(Direction.From).Folder, AuthorizationLevel.Write);
      CheckAuthorization(pRel.GetObject(Direction.To  ).Folder, AuthorizationLevel.Write);

      Repository.ExecuteTransaction(new Transactional(delegate() {
        pRel.Description = htmlUpdateDescr.Value;
      }));

      this.Response.Redirect("relationship_details.aspx?rid=" + IceNetWebPage.Url(pRel.Id));
    }

    public void DestroyRelBtn_Click(Object sender, EventArgs e) {
      IRelationship pRel = this.Repository.GetRelationship(htmlRelId.Value);
      // Both end objects are fetched before destruction. The source object's id is still needed
      // afterwards for the redirect to its details page.
      IObject pObjSrc = pRel.GetObject(Direction.From);
      IObject pObjDes = pRel.GetObject(Direction.To  );

      CheckAuthorization(pObjSrc.Folder, AuthorizationLevel.Write);
      CheckAuthorization(pObjDes.Folder, AuthorizationLevel.Write);

      Repository.ExecuteTransaction(new Transactional(delegate() {
        pRel.Destroy();
      }));

      this.Response.Redirect("object_details.aspx?oid=" + IceNetWebPage.Url(pObjSrc.Id));
    }

    protected void ValidateAttrValueStringEnum(object source, ServerValidateEventArgs args) {
      args.IsValid = true;
    }

    protected void ValidateAttrValueInteger(object source, ServerValidateEventArgs args) {
      args.IsValid = true;
      try {
        // Any exception from Int64.Parse marks the value invalid.
        Int64.Parse(args.Value);
      }
      catch {
        args.IsValid = false;
      }
    }
    
    protected void ValidateAttrValueReal(object source, ServerValidateEventArgs args) {
      args.IsValid = true;
      try {
        // Parses with the invariant culture, as SubmitAttributesBtn_Click does, so a value
        // accepted here parses the same way on submit.
        Double.Parse(args.Value, CultureInfo.InvariantCulture.NumberFormat);
      }
      catch {
        args.IsValid = false;
      }
    }

    private void ValidateAttrValueDatetime(object source, ServerValidateEventArgs args) {
      args.IsValid = true;
      try {
        // Uses the same DateTimeUtils.ParseLocal as SubmitAttributesBtn_Click, so only values that
        // parse on submit pass.
        DateTimeUtils.ParseLocal(args.Value);
      }
      catch {
        args.IsValid = false;
      }
    }
  }
}
