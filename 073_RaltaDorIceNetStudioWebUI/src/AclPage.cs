/*
 * Shows and edits the access list of one repository item (object, folder, package, party, profile
 * or policy) chosen by the "itemtype" and "itemid" request parameters. Page_Init resolves the
 * item's link, icon, type label, name and main tab, and loads the authorization levels and
 * qualifications; Page_Load fills the two dropdowns on the first request only. The add and delete
 * handlers check that the user holds Administration on the item, apply their changes inside one
 * repository transaction, and then redirect to the same URL. When the propagate flags are posted
 * for a folder, the recursive helpers also walk its subfolders, but only where the current user
 * holds Administration.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using RaltaDor.IceNet.Web.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.UI.WebControls;
using Model = RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Studio.Web.UI
  {
  /// <summary>
  /// Klasse wird für die ACL-Ansicht benötigt.
  /// </summary>
  public class AclPage : BasePage
    {
    #region Methoden

    /// <summary>
    /// The handlers are attached before base.OnInit, which in ASP.NET raises the Init event, so
    /// Page_Init still runs in this init phase.
    /// </summary>
    protected override void OnInit(EventArgs e)
      {
      Init += new EventHandler(Page_Init);
      Load += new EventHandler(Page_Load);
      base.OnInit(e);
      }

    protected void Page_Init(object sender, EventArgs E)
      {

      #region Item von Parameter bestimmen

      string lItemTypeParam = Request.Params["itemtype"];
      string lItemIdParam = Request.Params["itemid"];

      #endregion

      #region Item-Details bestimmen

      // Only the six short codes are mapped. A missing or unknown "itemtype" leaves m_itemType at
      // its enum default, and the second switch then works with that value.
      switch (lItemTypeParam)
        {
        case "obj":
          m_itemType = AuthorizedItemType.Object;
          break;
        case "fol":
          m_itemType = AuthorizedItemType.Folder;
          break;
        case "pck":
          m_itemType = AuthorizedItemType.Package;
          break;
        case "pty":
          m_itemType = AuthorizedItemType.Party;
          break;
        case "sys":
          m_itemType = AuthorizedItemType.Profile;
          break;
        case "pcy":
          m_itemType = AuthorizedItemType.Policy;
          break;
        }

      m_itemId = lItemIdParam;

      switch (m_itemType)
        {
        case AuthorizedItemType.Object:
          // Each case sets the same five values: the link back to the item's detail page, the
          // icon, the type label, the display name fetched from the repository, and the
          // highlighted main tab.
          m_itemUrl = "object_details.aspx?oid=" + Url(m_itemId);
          m_itemIcon = "images/object.gif";
          m_displayType = IceNetTexts.Object;
          m_displayName = Repository.GetObject(m_itemId).Name;

          SelectedMainTab = "Data";
          break;
        case AuthorizedItemType.Folder:
          m_itemUrl = "folder_details.aspx?fid=" + Url(m_itemId);
          m_itemIcon = "images/folder.gif";
          m_displayType = IceNetTexts.Folder;
          m_displayName = Repository.GetFolder(m_itemId).Name;

          SelectedMainTab = "Data";
          break;
        case AuthorizedItemType.Package:
          m_itemUrl = "package_details.aspx?pid=" + Url(m_itemId);
          m_itemIcon = "images/package.gif";
          m_displayType = IceNetTexts.Package;
          m_displayName = Repository.GetPackageById(m_itemId).Name;

          SelectedMainTab = "Model";
          break;
        case AuthorizedItemType.Party:

          m_itemUrl = "user_details.aspx?pid=" + Url(m_itemId);
          IParty lParty = Repository.GetPartyById(m_itemId);
          // Role is tested before group, and anything that is neither gets the user icon and
          // label.
          m_itemIcon = (lParty is IRole) ? "images/role.gif" : ((lParty is IGroup) ? "images/group.gif" : "images/user.gif");
          m_displayType = (lParty is IRole) ? IceNetTexts.Role : ((lParty is IGroup) ? IceNetTexts.Group : IceNetTexts.User);
          m_displayName = lParty.Name;

          SelectedMainTab = "Admin";
          break;
        case AuthorizedItemType.Profile:
          m_itemUrl = "sysauth_details.aspx?itemid=" + Url(m_itemId);
          m_itemIcon = "images/system.gif";
          m_displayType = IceNetTexts.Profile;
          m_displayName = Repository.GetProfileById(m_itemId).Name;

          SelectedMainTab = "Admin";
          break;
        case AuthorizedItemType.Policy:
          m_itemUrl = "policy_details.aspx?itemid=" + Url(m_itemId);
          m_itemIcon = "images/policy.gif";
          m_displayType = IceNetTexts.Policy;
          m_displayName = Repository.GetPolicyById(m_itemId).Name;

          SelectedMainTab = "Admin";
          break;
        }

      #endregion

      #region Combobox-Items aufbauen

      m_ltAuthLevels = DatabaseUtils.GetAuthorizationLevels(false);

      // Qualifications are reduced to (Id, DisplayName) pairs; Page_Load turns them into
      // "quali_"-prefixed dropdown options.
      m_ltQualifications = Repository.GetQualifications().Select(q => Pair.Make(q.Id, q.DisplayName)).ToList();

      #endregion
      }

    protected void Page_Load(object sender, EventArgs E)
      {
      // The dropdowns are filled only on the first request. On postbacks they are not rebuilt, so
      // the selection the user posted stays in place for the click handlers.
      if (IsPostBack)
        return;

      IParty[] lParties = Repository.GetParties();
      foreach (IParty lParty in lParties)
        {
        string lTypeName = (lParty is IRole) ? IceNetTexts.Role : ((lParty is IGroup) ? IceNetTexts.Group : IceNetTexts.User);
        // The item value is the party id; the visible text combines the type label with the name.
        PartyList.Items.Add(new ListItem(lTypeName + " " + lParty.Name, lParty.Id));
        }

      foreach (Pair<int, string> lLevel in m_ltAuthLevels)
        {
        // The value gets a "level_" prefix so that AddAuthBtn_Click can tell levels from
        // qualifications in the same list; for example, level 3 becomes "level_3".
        AuthLevelList.Items.Add(new ListItem(lLevel.Second, "level_" + lLevel.First));
        }
      // add qualifications for policies, folders and objects
      if (m_itemType == AuthorizedItemType.Policy ||
        m_itemType == AuthorizedItemType.Folder ||
        m_itemType == AuthorizedItemType.Object)
        {
        // Qualification options are offered only for policies, folders and objects, the three
        // types the add and delete handlers assign qualifications to.
        foreach (var quali in m_ltQualifications)
          AuthLevelList.Items.Add(new ListItem(IceNetTexts.Qualification + " " + quali.Second, "quali_" + quali.First));
        }

      }

    protected void AddAuthBtn_Click(object sender, EventArgs e)
      {
      // The Administration check is made on the item itself, before any lookup or change.
      CheckAuthorization(m_itemType, m_itemId, AuthorizationLevel.Administration);
      // The selected party id is resolved to a name because the repository's add and assign calls
      // take the party name.
      string partyName = Repository.GetPartyById(PartyList.SelectedItem.Value).Name;
      // Running everything in one transaction makes a recursive folder update a single unit of
      // work.
      Repository.ExecuteTransaction(() =>
      {
        if (AuthLevelList.SelectedItem.Value.StartsWith("level_"))
        {
          string lLevelStr = AuthLevelList.SelectedItem.Value;
          // For example, "level_3".Substring(6) gives "3", which is parsed to 3.
          int lLevel = int.Parse(lLevelStr.Substring("level_".Length));

          // "propagate_add" is read straight from the request and only matters for folders; other
          // types always take the single-item path.
          if (m_itemType == AuthorizedItemType.Folder && Request["propagate_add"] != null)
          {
            var folder = Repository.GetFolder(m_itemId);
            AddAuthToFolderRec(folder, partyName, lLevel);
          }
          else
          {
            Repository.AddAuthorization(m_itemType, m_itemId, partyName, lLevel);
          }
        }
        else if (AuthLevelList.SelectedItem.Value.StartsWith("quali_"))
        {
          string quali = AuthLevelList.SelectedItem.Value;
          // Stripping the six-character "quali_" prefix yields the qualification id, which is then
          // resolved to the name that AssignQualification expects.
          var qualiName = Repository.GetQualificationById(quali.Substring("quali_".Length)).Name;
          if (m_itemType == AuthorizedItemType.Folder)
          {
            if (Request["propagate_add"] != null)
            {
              AddQualiToFolderRec(Repository.GetFolder(m_itemId), partyName, qualiName);
            }
            else
            {
              Repository.AssignQualification(Repository.GetFolder(m_itemId), partyName, qualiName);
            }
          }
          else if (m_itemType == AuthorizedItemType.Object)
          {
            Repository.AssignQualification(Repository.GetObject(m_itemId), partyName, qualiName);
          }
          else if (m_itemType == AuthorizedItemType.Policy)
            Repository.AssignQualification(Repository.GetPolicyById(m_itemId), partyName, qualiName);
        }
      });

      // Redirecting to the raw URL reloads the page as a fresh request, so the lists show the new
      // state.
      Page.Response.Redirect(Page.Request.RawUrl);
      }

    /// <summary>
    /// The method works depth-first. If the current user lacks Administration on a folder, that
    /// folder and its entire subtree are skipped, even when deeper folders would allow the change.
    /// </summary>
    protected void AddAuthToFolderRec(Model.IFolder pFolder, string partyName, int authLevel)
      {
      if (Repository.HasAuthorization(pFolder, IceNetUserName, AuthorizationLevel.Administration))
        {
        Repository.AddAuthorization(pFolder, partyName, authLevel);
        foreach (var child in pFolder.GetChildFolders())
          {
          AddAuthToFolderRec(child, partyName, authLevel);
          }
        }
      }

    protected void AddQualiToFolderRec(Model.IFolder pFolder, string partyName, string qualiName)
      {
      if (Repository.HasAuthorization(pFolder, IceNetUserName, AuthorizationLevel.Administration))
        {
        // An existing qualification is checked for before assigning, so folders in the tree that
        // already carry it are left as they are.
        if (!Repository.HasQualification(pFolder, partyName, qualiName, AuthorizationQueryOptions.None))
          Repository.AssignQualification(pFolder, partyName, qualiName);
        foreach (var child in pFolder.GetChildFolders())
          {
          AddQualiToFolderRec(child, partyName, qualiName);
          }
        }
      }
    /// <summary>
    /// First it collects what to delete from the posted checkboxes: "del_auth_{partyId}" for
    /// authorizations and "del_quali_{partyId}_{qualificationId}" for qualifications. Then it
    /// removes them in one transaction and reloads the page.
    /// </summary>
    protected void DelAuthBtn_Click(object sender, EventArgs e)
      {
      CheckAuthorization(m_itemType, m_itemId, AuthorizationLevel.Administration);

      // Authorizations are stored by party name, which is what RemoveAuthorization takes.
      // Qualifications are stored as "partyId_qualificationId" keys so they can be matched against
      // the entries of any folder.
      List<string> ltDeletePartyNames = new List<string>();
      List<string> ltDeleteQualiKeys = new List<string>();

      IParty[] lParties = Repository.GetParties();
      foreach (IParty lParty in lParties)
        {
        string lParamKey = "del_auth_" + lParty.Id;
        if (Request.Params[lParamKey] != null)
          {
          ltDeletePartyNames.Add(lParty.Name);
          }
        }
      // The empty default makes the qualification scan a no-op for packages, parties and profiles.
      QualificationEntry[] qualifications = new QualificationEntry[] { };
      if (m_itemType == AuthorizedItemType.Policy)
        qualifications = Repository.GetQualifications(Repository.GetPolicyById(m_itemId));
      else if (m_itemType == AuthorizedItemType.Folder)
        qualifications = Repository.GetQualifications(Repository.GetFolder(m_itemId));
      else if (m_itemType == AuthorizedItemType.Object)
        qualifications = Repository.GetQualifications(Repository.GetObject(m_itemId));
      foreach (var q in qualifications)
        {
        // For example, party id "p7" and qualification id "q2" give the parameter
        // "del_quali_p7_q2" and the stored key "p7_q2".
        var param = "del_quali_" + q.PartyId + "_" + q.QualificationId;
        if (Request.Params[param] != null)
          ltDeleteQualiKeys.Add(q.PartyId + "_" + q.QualificationId);
        }

      Repository.ExecuteTransaction(() =>
      {
        // revoke authorizations
        if (m_itemType == AuthorizedItemType.Folder && Request["propagate_delete"] != null)
        {
          // With propagation, the same party names are removed from the folder and from every
          // subfolder the recursion reaches.
          DeleteAuthFromFolderRec(Repository.GetFolder(m_itemId), ltDeletePartyNames);
        }
        else
        {
          foreach (string sPartyName in ltDeletePartyNames)
          {
            Repository.RemoveAuthorization(m_itemType, m_itemId, sPartyName);
          }
        }
        // revoke qualifications
        if (m_itemType == AuthorizedItemType.Folder)
        {
          if (Request["propagate_delete"] != null)
          {
            // Keys, not entries, are passed down, because each subfolder's own qualification
            // entries are read again inside DeleteQualiFromFolderRec.
            DeleteQualiFromFolderRec(Repository.GetFolder(m_itemId), ltDeleteQualiKeys);
          }
          else
          {
            // Without propagation, the entries read before the transaction are matched by key and
            // removed by party name and qualification name.
            foreach (var q in qualifications)
            {
              if (ltDeleteQualiKeys.Contains(q.PartyId + "_" + q.QualificationId))
                Repository.RemoveQualification(Repository.GetFolder(m_itemId), q.PartyName, q.QualificationName);
            }
          }
        }
        else if (m_itemType == AuthorizedItemType.Object)
        {
          foreach (var q in qualifications)
          {
            if (ltDeleteQualiKeys.Contains(q.PartyId + "_" + q.QualificationId))
              Repository.RemoveQualification(Repository.GetObject(m_itemId), q.PartyName, q.QualificationName);
          }
        }
        else if (m_itemType == AuthorizedItemType.Policy)
        {
          foreach (var q in qualifications)
          {
            if (ltDeleteQualiKeys.Contains(q.PartyId + "_" + q.QualificationId))
              Repository.RemoveQualification(Repository.GetPolicyById(m_itemId), q.PartyName, q.QualificationName);
          }
        }
      });

      Page.Response.Redirect(Page.Request.RawUrl);
      }

    /// <summary>
    /// This uses the same Administration gate as the add recursion: a folder the user cannot
    /// administer stops the descent into its subtree.
    /// </summary>
    protected void DeleteAuthFromFolderRec(Model.IFolder pFolder, List<string> ltDeletePartyNames)
      {
      if (Repository.HasAuthorization(pFolder, IceNetUserName, AuthorizationLevel.Administration))
        {
        foreach (string sPartyName in ltDeletePartyNames)
          {
          Repository.RemoveAuthorization(pFolder, sPartyName);
          }

        foreach (var f in pFolder.GetChildFolders())
          {
          DeleteAuthFromFolderRec(f, ltDeletePartyNames);
          }
        }
      }
    private void DeleteQualiFromFolderRec(Model.IFolder pFolder, List<string> ltDeleteQualiKeys)
      {
      if (Repository.HasAuthorization(pFolder, IceNetUserName, AuthorizationLevel.Administration))
        {
        // Only qualifications actually present on this folder are considered; keys with no match
        // here are ignored.
        var qualifications = Repository.GetQualifications(pFolder);
        foreach (var q in qualifications)
          {
          if (ltDeleteQualiKeys.Contains(q.PartyId + "_" + q.QualificationId))
            Repository.RemoveQualification(pFolder, q.PartyName, q.QualificationName);
          }
        foreach (var f in pFolder.GetChildFolders())
          {
          DeleteQualiFromFolderRec(f, ltDeleteQualiKeys);
          }
        }
      }

    #endregion

    #region Felder

    /// <summary>
    /// Typ des Items (Objekt, Ordner, Paket, Nutzer o.ä.).
    /// </summary>
    protected AuthorizedItemType m_itemType;

    /// <summary>
    /// Id des Items.
    /// </summary>
    protected string m_itemId;

    /// <summary>Art des Items als zu Anzeigetext.</summary>
    protected string m_displayType;

    /// <summary>Name des Items zum Anzeigen.</summary>
    protected string m_displayName;

    /// <summary>URL für das Item.</summary>
    protected string m_itemUrl;

    /// <summary>
    /// Anzuzeigendes Icon des Items.
    /// </summary>
    protected string m_itemIcon;

    /// <summary>
    /// Liste der vorhandenen Autorisierungsstufen.
    /// </summary>
    protected List<Pair<int, string>> m_ltAuthLevels;

    /// <summary>
    /// Liste der vorhandenen Qualifikationen.
    /// </summary>
    protected List<Pair<string, string>> m_ltQualifications;

    /// <summary>
    /// Auswahl der Nutzer zum Hinzufügen einer Autorisierung.
    /// </summary>
    protected DropDownList PartyList;

    /// <summary>
    /// Auswahl der Autorisierungsstufe zum Hinzufügen einer Autorisierung.
    /// </summary>
    protected DropDownList AuthLevelList;

    #endregion
    }
  }
