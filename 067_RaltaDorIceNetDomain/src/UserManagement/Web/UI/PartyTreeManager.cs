/*
 * Builds the nodes of a DHTML tree of users, groups, roles and system authorization profiles,
 * reading all of its options from UserParams attributes. GetRootNodes creates the fixed container
 * nodes, optionally nests them under a Parties node, and can pre-expand one party along its
 * ancestor path through GetPartyPathNode. GetChildNodes loads children lazily from the repository
 * when a node is expanded. GetNodes rebuilds nodes from stored node ids. Every party node carries
 * an Id and a Path, where Path lists the ids of its ancestors from the nearest one outward,
 * separated by slashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.UI;

using RaltaDor.IceNet.Web.Ajax.UI.Controls;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
  public class PartyTreeManager : DhtmlTreeManager
  {
    /// <summary>
    /// Separates ancestor ids inside a node's Path value; GetChildNodes writes the same character
    /// as a literal "/", so both must stay in step.
    /// </summary>
    internal const char CHAR_PATH_SEPARATOR = '/';

    #region constructors

    public PartyTreeManager()
      : base()
    {
      // Captures HttpContext.Current when the manager is constructed; outside a web request that
      // value is null.
      this.userDataCache = new UserDataCache(this.Repository, System.Web.HttpContext.Current);
    }
    #endregion
    #region methods

    /// <summary>
    /// Overrides the base hook with no extra parameter setup of its own.
    /// </summary>
    protected override void InitUserParams()
    {

    }

    /// <summary>
    /// Rebuilds the chain from the outermost ancestor down to party id, where each ancestor holds
    /// only the single child on the chain. Example: id "U1", path "G2/G1" builds U1, recurses with
    /// ("G2", "G1", U1), then with ("G1", "", G2), and returns G1 with G2 under it and U1 under G2.
    /// </summary>
    private DhtmlTreeNode GetPartyPathNode(string id, string path, DhtmlTreeNode pChild)
    {
      DhtmlTreeNode result = null;

      IParty party = this.Repository.GetPartyById(id);

      // userdaten formatieren
      DhtmlTreeNode node = this.GetPartyRecordNode(party, path);

      // An ancestor on the chain receives only the child passed down to it, so its siblings stay
      // unloaded. Only the party that was asked for gets all of its own children.
      if (pChild != null)
      {
        node.Children.Add(pChild);
      }
      else if (node.HasChildren)
      {
        // add child/sub nodes (if there are any to add)
        node.Children.AddRange(this.GetChildNodes(node.NodeId));
      }

      //rekursion wenn wir nicht am root angekommen sind
      if (!string.IsNullOrEmpty(path))
      {
        string subpath = "";
        string subid = path;
        // Requiring pos > 0 means a path that starts with the separator is taken as one whole id,
        // not split.
        int pos = path.IndexOf(CHAR_PATH_SEPARATOR);
        if (pos > 0)
        {
          subid = path.Substring(0, pos);
          subpath = path.Substring(pos + 1);
        }

        // The first path segment is the nearest ancestor's id, and the rest becomes that
        // ancestor's own path.
        result = GetPartyPathNode(subid, subpath, node);
      }
      else
      {
        // this is the root node we show as root
        result = node;
      }

      return result;
    }

    /// <summary>
    /// Always returns Groups, Roles and Users, either directly or wrapped in a Parties node, plus
    /// the system authorizations node when it is enabled. When PartyId is set, the requested node
    /// is first attached to its container, or one container is chosen, and expanded.
    /// </summary>
    protected override DhtmlTreeNode[] GetRootNodes()
    {
      var result = new List<DhtmlTreeNode>();

      DhtmlTreeNode groupsNode = this.GetAllGroupsContainerNode();
      DhtmlTreeNode rolesNode = this.GetAllRolesContainerNode();
      DhtmlTreeNode usersNode = this.GetAllUsersContainerNode();
      DhtmlTreeNode systemAuthNode = this.GetAllSystemAuthorizationsContainerNode();

      string parentId = this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.PartyId);
      if (!string.IsNullOrEmpty(parentId))
      {
        DhtmlTreeNode node = null;

        // The type attribute defaults to User only when it is null. An empty or unknown name makes
        // Enum.Parse throw, because this parse is case-sensitive.
        AclTreeNodeType AclType = (AclTreeNodeType)AclTreeNodeType.Parse(typeof(AclTreeNodeType), this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.AclTreeNodeType) ?? AclTreeNodeType.User.ToString());

        switch (AclType)
        {
          case AclTreeNodeType.Group:
          case AclTreeNodeType.Role:
          case AclTreeNodeType.User:
            {
              // Passes the Path attribute, so the returned node is the outermost ancestor and not
              // necessarily the requested party itself.
              node = this.GetPartyPathNode(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.PartyId)
                                     , this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.Path)
                                     , null);
              // The container is chosen by the type of the returned top node, not by AclType. A
              // user shown inside a group therefore lands under Groups.
              if (node.NodeId.Type.Equals(AclTreeNodeType.Role.ToString()))
              {
                rolesNode.Children.Add(node);
              }
              else if (node.NodeId.Type.Equals(AclTreeNodeType.Group.ToString()))
              {
                groupsNode.Children.Add(node);
              }
              else
              {
                usersNode.Children.Add(node);
              }

              break;
            }
          case AclTreeNodeType.SystemAuthorization:
            {
              // The party id attribute is used here as a profile id.
              IProfile current = this.Repository.GetProfileById(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.PartyId));
              node = this.GetSystemAuthorizationNode(current);
              systemAuthNode.Children.Add(node);
              break;
            }
          case AclTreeNodeType.SystemAuthorizations:
            {
              node = systemAuthNode;
              break;
            }
          case AclTreeNodeType.Users:
            {
              node = usersNode;
              break;
            }
          case AclTreeNodeType.Groups:
            {
              node = groupsNode;
              break;
            }
          case AclTreeNodeType.Roles:
            {
              node = rolesNode;
              break;
            }
        }

        // Party types are skipped because GetPartyPathNode has already filled their children. A
        // SystemAuthorization node has HasChildren false, so in practice only the plural container
        // nodes are expanded here.
        if (node != null && node.HasChildren
            && AclType != AclTreeNodeType.Group && AclType != AclTreeNodeType.Role && AclType != AclTreeNodeType.User)
        {
          node.Children.AddRange(this.GetChildNodes(node.NodeId));
        }
      }
      // bool.Parse accepts only "true" or "false", ignoring case and surrounding whitespace; any
      // other non-empty value throws FormatException.
      if (!string.IsNullOrEmpty(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.ShowPartiesNode)) &&
        bool.Parse(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.ShowPartiesNode)))
      {
        DhtmlTreeNode partiesNode = this.GetAllPartiesContainerNode();
        partiesNode.Children.Add(groupsNode);

        partiesNode.Children.Add(rolesNode);

        partiesNode.Children.Add(usersNode);

        result.Add(partiesNode);
      }
      else
      {
        result.Add(groupsNode);

        result.Add(rolesNode);

        result.Add(usersNode);
      }
      if (!string.IsNullOrEmpty(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.ShowSystemAuthorizations)) &&
        bool.Parse(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.ShowSystemAuthorizations)))
      {
        result.Add(systemAuthNode);
      }

      return result.ToArray();
    }

    /// <summary>
    /// This container, like the other four, always reports HasChildren, so GetChildNodes fills it
    /// on expansion. Its link is built from LinkUrl with an empty id, the container type, and an
    /// empty path. There is no null check here, unlike GetPartyRecordNode, so LinkUrl must be set
    /// before any container node is built.
    /// </summary>
    public DhtmlTreeNode GetAllSystemAuthorizationsContainerNode()
    {
      DhtmlTreeNode node = new DhtmlTreeNode();
      node.NodeId.Type = AclTreeNodeType.SystemAuthorizations.ToString();

      node.Name = RaltaDor.IceNet.Sdk.IceNetTexts.Profiles;
      node.HasChildren = true;
      node.CollapsedIcon = this.GetCollapsedIcon(node.NodeId.Type);

      node.ReferenceType = DhtmlTreeReferenceType.Href;

      #region build href link
      // Url format string to build the actual link to the report
      // '{0}' .. parties unique node id
      // '{1}' .. party type (Role, User, Group)
      // '{2}' .. reference path (node path) of the tree node that should be opened after a link was clicked
      // build reference:
      node.HyperLink.Href = string.Format(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.LinkUrl), ""
        , node.NodeId.Type
        , "");
      #endregion
      return node;
    }

    /// <summary>
    /// Builds the optional top node that GetRootNodes and GetChildNodes put the Groups, Roles and
    /// Users containers under.
    /// </summary>
    public DhtmlTreeNode GetAllPartiesContainerNode()
    {
      DhtmlTreeNode node = new DhtmlTreeNode();
      node.NodeId.Type = AclTreeNodeType.Parties.ToString();

      node.Name = RaltaDor.IceNet.Sdk.IceNetTexts.Parties;
      node.HasChildren = true;
      node.CollapsedIcon = this.GetCollapsedIcon(node.NodeId.Type);

      node.ReferenceType = DhtmlTreeReferenceType.Href;

      #region build href link
      // Url format string to build the actual link to the report
      // '{0}' .. parties unique node id
      // '{1}' .. party type (Role, User, Group)
      // '{2}' .. reference path (node path) of the tree node that should be opened after a link was clicked
      // build reference:
      node.HyperLink.Href = string.Format(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.LinkUrl), ""
        , node.NodeId.Type
        , "");
      #endregion

      return node;
    }

    /// <summary>
    /// Groups container. GetChildNodes lists every group from the repository beneath it.
    /// </summary>
    public DhtmlTreeNode GetAllGroupsContainerNode()
    {
      DhtmlTreeNode node = new DhtmlTreeNode();
      node.NodeId.Type = AclTreeNodeType.Groups.ToString();

      node.Name = RaltaDor.IceNet.Sdk.IceNetTexts.Groups;
      node.HasChildren = true;
      node.CollapsedIcon = this.GetCollapsedIcon(node.NodeId.Type);

      node.ReferenceType = DhtmlTreeReferenceType.Href;

      #region build href link
      // Url format string to build the actual link to the report
      // '{0}' .. parties unique node id
      // '{1}' .. party type (Role, User, Group)
      // '{2}' .. reference path (node path) of the tree node that should be opened after a link was clicked
      // build reference:
      node.HyperLink.Href = string.Format(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.LinkUrl), ""
        , node.NodeId.Type
        , "");
      #endregion
      return node;
    }

    /// <summary>
    /// Roles container. GetChildNodes lists every role from the repository beneath it.
    /// </summary>
    public DhtmlTreeNode GetAllRolesContainerNode()
    {
      DhtmlTreeNode node = new DhtmlTreeNode();
      node.NodeId.Type = AclTreeNodeType.Roles.ToString();

      node.Name = RaltaDor.IceNet.Sdk.IceNetTexts.Roles;
      node.HasChildren = true;
      node.CollapsedIcon = this.GetCollapsedIcon(node.NodeId.Type);

      node.ReferenceType = DhtmlTreeReferenceType.Href;

      #region build href link
      // Url format string to build the actual link to the report
      // '{0}' .. parties unique node id
      // '{1}' .. party type (Role, User, Group)
      // '{2}' .. reference path (node path) of the tree node that should be opened after a link was clicked
      // build reference:
      node.HyperLink.Href = string.Format(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.LinkUrl), ""
        , node.NodeId.Type
        , "");
      #endregion

      return node;
    }

    /// <summary>
    /// Users container. GetChildNodes lists every user from the repository beneath it.
    /// </summary>
    public DhtmlTreeNode GetAllUsersContainerNode()
    {
      DhtmlTreeNode node = new DhtmlTreeNode();
      node.NodeId.Type = AclTreeNodeType.Users.ToString();

      node.Name = RaltaDor.IceNet.Sdk.IceNetTexts.Users;
      node.HasChildren = true;
      node.CollapsedIcon = this.GetCollapsedIcon(node.NodeId.Type);

      node.ReferenceType = DhtmlTreeReferenceType.Href;

      #region build href link
      // Url format string to build the actual link to the report
      // '{0}' .. parties unique node id
      // '{1}' .. party type (Role, User, Group)
      // '{2}' .. reference path (node path) of the tree node that should be opened after a link was clicked
      // build reference:
      node.HyperLink.Href = string.Format(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.LinkUrl), ""
        , node.NodeId.Type
        , "");
      #endregion
      return node;
    }

    /// <summary>
    /// Gets a tree node for the supplied system authorization profile.
    /// </summary>
    /// <param name="pProfile">The profile for which a node should be built.</param>
    /// <returns>An appropriately set tree node that represents the supplied profile.</returns>
    public DhtmlTreeNode GetSystemAuthorizationNode(IProfile pProfile)
    {
      DhtmlTreeNode node = new DhtmlTreeNode();
      node.NodeId.Type = AclTreeNodeType.SystemAuthorization.ToString();
      // The Path of a profile node is always empty because profiles are never nested.
      node.NodeId.SetId(PartyNodeId.Id, pProfile.Id);
      node.NodeId.SetId(PartyNodeId.Path, "");

      node.Name = pProfile.Name;
      node.HasChildren = false;
      node.CollapsedIcon = this.GetCollapsedIcon(node.NodeId.Type);

      node.ReferenceType = DhtmlTreeReferenceType.Href;

      #region build href link
      // Url format string to build the actual link to the report
      // '{0}' .. parties unique node id
      // '{1}' .. party type (Role, User, Group)
      // '{2}' .. reference path (node path) of the tree node that should be opened after a link was clicked
      // build reference:
      node.HyperLink.Href = string.Format(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.LinkUrl),
        pProfile.Id, node.NodeId.Type, "");
      #endregion

      return node;
    }

    /// <summary>
    /// Maps the runtime interface to the node type. IUser nodes are leaves, while groups and roles
    /// can be expanded to their members. path is stored in the node id so that later expansion and
    /// GetPartyPathNode can rebuild the ancestor chain.
    /// </summary>
    public DhtmlTreeNode GetPartyRecordNode(IParty pParty, string path)
    {
      DhtmlTreeNode node = new DhtmlTreeNode();

      if (pParty is IUser)
      {
        node.NodeId.Type = AclTreeNodeType.User.ToString();
        node.HasChildren = false;
      }
      else if (pParty is IGroup)
      {
        node.NodeId.Type = AclTreeNodeType.Group.ToString();
        node.HasChildren = true;
      }
      else if (pParty is IRole)
      {
        node.NodeId.Type = AclTreeNodeType.Role.ToString();
        node.HasChildren = true;
      }

      node.NodeId.SetId(PartyNodeId.Id, pParty.Id);
      node.NodeId.SetId(PartyNodeId.Path, path);

      node.Name = pParty.Name;
      // Uses the party-aware overload so that inactive users can get a separate icon.
      node.CollapsedIcon = this.GetCollapsedIcon(pParty, node.NodeId.Type);

      // #7965: Zusaetzlich den Benutzernamen in Klammern anzeigen
      if (pParty is IUser && this.userDataCache.IsEnabled)
      {
        // The formatted user name is appended as " (code)" only when it is non-blank and differs
        // from the display name, so no name is ever followed by a copy of itself.
        string usercode = this.userDataCache.GetFormattedUserName(pParty.Name);

        if (!string.IsNullOrWhiteSpace(usercode) && usercode != pParty.Name)
        {
          node.Name += " (" + usercode + ")";
        }
      }

      // Without LinkUrl the node gets no hyperlink, so party nodes, unlike containers, can be
      // built with no link template.
      if (this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.LinkUrl) != null)
      {
        node.ReferenceType = DhtmlTreeReferenceType.Href;

        node.HyperLink.Target = this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.LinkTarget);

        // Url format string to build the actual link to the report
        // '{0}' .. parties id
        // '{1}' .. party type (Role, User, Group)
        // '{2}' .. reference path (node path) of the tree node that should be opened after a link was clicked
        // build reference:
        node.HyperLink.Href = string.Format(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.LinkUrl), pParty.Id, (pParty is IUser ? AclTreeNodeType.User : (pParty is IGroup ? AclTreeNodeType.Group : AclTreeNodeType.Role)), path);
      }

      return node;
    }

    /// <summary>
    /// Filters only when ShowSystemSysAuths is explicitly false. A null or empty value keeps every
    /// profile, and removal drops names that begin with "System.".
    /// </summary>
    private IProfile[] FilterProfiles(IProfile[] profiles)
    {
      // Only return "Data Manager Administration" profiles if wanted by tree params
      string showSysProfiles = this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.ShowSystemSysAuths);

      if (!string.IsNullOrEmpty(showSysProfiles) && !(bool.Parse(showSysProfiles)))
      {
        List<IProfile> filteredProfiles = new List<IProfile>();

        foreach (IProfile p in profiles)
        {
          if (!p.Name.StartsWith("System."))
            filteredProfiles.Add(p);
        }

        return filteredProfiles.ToArray();
      }
      return profiles;
    }

    /// <summary>
    /// Rebuilds nodes one for one from their ids, fetching parties and profiles again from the
    /// repository. An id whose type matches no branch leaves null at its index.
    /// </summary>
    protected override DhtmlTreeNode[] GetNodes(List<DhtmlTreeNodeId> nodes)
    {
      DhtmlTreeNode[] result = new DhtmlTreeNode[nodes.Count];

      for (int i = 0; i < result.Length; i++)
      {
        // Role is tested by a separate if, and the Group chain that follows then matches nothing
        // for it, so its result is kept.
        if (nodes[i].Type.Equals(AclTreeNodeType.Role.ToString()))
        {
          IParty party = this.Repository.GetPartyById(nodes[i].GetId(PartyNodeId.Id));
          result[i] = this.GetPartyRecordNode(party, nodes[i].GetId(PartyNodeId.Path));
        }
        if (nodes[i].Type.Equals(AclTreeNodeType.Group.ToString()))
        {
          IParty party = this.Repository.GetPartyById(nodes[i].GetId(PartyNodeId.Id));
          result[i] = this.GetPartyRecordNode(party, nodes[i].GetId(PartyNodeId.Path));
        }
        else if (nodes[i].Type.Equals(AclTreeNodeType.User.ToString()))
        {
          IParty party = this.Repository.GetPartyById(nodes[i].GetId(PartyNodeId.Id));
          result[i] = this.GetPartyRecordNode(party, nodes[i].GetId(PartyNodeId.Path));
        }
        else if (nodes[i].Type.Equals(AclTreeNodeType.SystemAuthorization.ToString()))
        {
          var profile = this.Repository.GetProfileById(nodes[i].GetId(PartyNodeId.Id));
          result[i] = this.GetSystemAuthorizationNode(profile);
        }
        else if (nodes[i].Type.Equals(AclTreeNodeType.Users.ToString()))
        {
          result[i] = this.GetAllUsersContainerNode();
        }
        else if (nodes[i].Type.Equals(AclTreeNodeType.Roles.ToString()))
        {
          result[i] = this.GetAllRolesContainerNode();
        }
        else if (nodes[i].Type.Equals(AclTreeNodeType.Groups.ToString()))
        {
          result[i] = this.GetAllGroupsContainerNode();
        }
        else if (nodes[i].Type.Equals(AclTreeNodeType.Parties.ToString()))
        {
          result[i] = this.GetAllPartiesContainerNode();
        }
        else if (nodes[i].Type.Equals(AclTreeNodeType.SystemAuthorizations.ToString()))
        {
          result[i] = this.GetAllSystemAuthorizationsContainerNode();
        }
      }
      return result;
    }

    /// <summary>
    /// Parties yields the three containers. SystemAuthorizations yields the filtered profiles,
    /// sorted by name. Every other type goes to the party branch: group or role members, or the
    /// full lists for the plural containers. Any other type, such as User, yields an empty array.
    /// </summary>
    protected override DhtmlTreeNode[] GetChildNodes(DhtmlTreeNodeId parentNodeId)
    {
      var result = new List<DhtmlTreeNode>();

      if (parentNodeId.Type.Equals(AclTreeNodeType.Parties.ToString()))
      {
        result.Add(this.GetAllGroupsContainerNode());
        result.Add(this.GetAllRolesContainerNode());
        result.Add(this.GetAllUsersContainerNode());
      }
      else if (parentNodeId.Type.Equals(AclTreeNodeType.SystemAuthorizations.ToString()))
      {
        IProfile[] nodes = this.Repository.GetProfiles();
        nodes = this.FilterProfiles(nodes);
        Array.Sort(nodes, delegate(IProfile p1, IProfile p2)
        {
          return p1.Name.CompareTo(p2.Name);
        });
        foreach (IProfile node in nodes)
        {
          result.Add(this.GetSystemAuthorizationNode(node));
        }
      }
      else
      {
        // Starts empty, so leaf types such as User fall through the branches below with no
        // children.
        IParty[] children = new IParty[0];

        if (parentNodeId.Type.Equals(AclTreeNodeType.Role.ToString())
            || parentNodeId.Type.Equals(AclTreeNodeType.Group.ToString()))
        {
          // Groups and roles are read as ITeam to get their members, and the cast assumes the
          // repository returns a team for these ids.
          children = ((ITeam)this.Repository.GetPartyById(parentNodeId.GetId(PartyNodeId.Id))).GetMembers();
        }
        else
        {
          if (parentNodeId.Type.Equals(AclTreeNodeType.Roles.ToString()))
          {
            IParty[] nodes = this.Repository.GetRoles();
            children = nodes;
          }
          else if (parentNodeId.Type.Equals(AclTreeNodeType.Groups.ToString()))
          {
            IParty[] nodes = this.Repository.GetGroups();
            children = nodes;
          }
          else if (parentNodeId.Type.Equals(AclTreeNodeType.Users.ToString()))
          {
            IParty[] nodes = this.Repository.GetUsers();
            children = nodes;
          }
        }


        // Access checks apply only when CheckPartiesAcl is set; bool.Parse throws on a value other
        // than true or false.
        var client = false;
        if (this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.CheckPartiesAcl) != null)
        {
          client = bool.Parse(this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.CheckPartiesAcl));
        }

        // filter out internal parties
        if (!this.ShowInternalParties)
          children = children.Where(x => !x.Name.StartsWith("#")).ToArray();

        // Sorts by name with string.CompareTo, a culture-aware ordering, after filtering so that
        // hidden parties are not sorted.
        Array.Sort(children, delegate(IParty p1, IParty p2)
        {
          return p1.Name.CompareTo(p2.Name);
        });

        foreach (IParty child in children)
        {
          // With checks enabled, a child is listed only if the current user may read it.
          if (!client ||
            this.HasAuthorization(child, AuthorizationLevel.Read))
          {
            string childpath = "";
            // Only members of a group or role get a path; entries under the plural containers
            // start with an empty one.
            if (parentNodeId.Type.Equals(AclTreeNodeType.Role.ToString())
                || parentNodeId.Type.Equals(AclTreeNodeType.Group.ToString()))
            {
              // Prepends the parent's id to the parent's own path. Example: parent "G2" with path
              // "G1" gives children the path "G2/G1", which GetPartyPathNode later splits back
              // from the left.
              childpath = parentNodeId.GetId(PartyNodeId.Id);
              if (!string.IsNullOrEmpty(parentNodeId.GetId(PartyNodeId.Path)))
              {
                childpath += "/" + parentNodeId.GetId(PartyNodeId.Path);
              }
            }

            DhtmlTreeNode node = this.GetPartyRecordNode(child, childpath);

            result.Add(node);
          }
        }

      }

      return result.ToArray();
    }

    /// <summary>
    /// Parses ignoring case, so "users" maps to Users. A name that is not an AclTreeNodeType member
    /// throws, while a member not listed falls to the fixed default image.
    /// </summary>
    protected string GetCollapsedIcon(string nodeType)
    {
      AclTreeNodeType type = (AclTreeNodeType)AclTreeNodeType.Parse(typeof(AclTreeNodeType), nodeType, true);

      switch (type)
      {
        case AclTreeNodeType.User:
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.UserImg);
        case AclTreeNodeType.Role:
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.RoleImg);
        case AclTreeNodeType.Roles:
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.RolesImg);
        case AclTreeNodeType.Group:
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.GroupImg);
        case AclTreeNodeType.Groups:
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.GroupsImg);
        case AclTreeNodeType.Users:
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.UsersImg);
        case AclTreeNodeType.Parties:
          // Parties and SystemAuthorizations share the generic folder image.
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.FolderImg);
        case AclTreeNodeType.SystemAuthorizations:
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.FolderImg);
        case AclTreeNodeType.SystemAuthorization:
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.SystemAuthorizationImg);
        default:
          return "images/User.gif";
      }
    }

    /// <summary>
    /// Same mapping as the type-only overload, but inactive users get a different icon. Container
    /// types reach the default image here.
    /// </summary>
    protected string GetCollapsedIcon(IParty pParty, string nodeType)
    {
      AclTreeNodeType type = (AclTreeNodeType)AclTreeNodeType.Parse(typeof(AclTreeNodeType), nodeType, true);

      switch (type)
      {
        case AclTreeNodeType.User:
          {
            // An inactive user normally gets UserInactiveImg. The one-day check below applies only
            // under one license type.
            if (pParty.IsInactive)
            {
              //check "IceNet only" license, display other inactive icon (since 2020.1)
              if (((IRepository)this.Repository).LicenseInfo.LicenseType == LicenseType.SingleUserWithTimeSpreadUsersCount)
              {
                DateTime now = this.Repository.DatabaseTime;
                // Compares against database time, not server time. Example: last active at 10:00
                // yesterday and now 09:00 today is within one day, so the embedded resource icon
                // is returned.
                if (pParty.LastActiveOn + TimeSpan.FromDays(1) > now)
                {
                  // A throwaway Page is created only to reach ClientScript.GetWebResourceUrl for
                  // the embedded image.
                  System.Web.UI.Page page = new System.Web.UI.Page();
                  return page.ClientScript.GetWebResourceUrl(typeof(RaltaDor.IceNet.Web.UI.IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.user_inactive_one_day.png");
                }
                return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.UserInactiveImg);

              }
              return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.UserInactiveImg);
            }
            return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.UserImg);
          }
        case AclTreeNodeType.Role:
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.RoleImg);
        case AclTreeNodeType.Group:
          return this.UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.GroupImg);
        default:
          return "images/User.gif";
      }
    }

    #endregion

    #region private Felder

    /// <summary>
    /// Set once in the constructor and used only by GetPartyRecordNode when it labels user nodes.
    /// </summary>
    private UserDataCache userDataCache = null;

    private bool ShowInternalParties
    {
      get
      {
        // True only when the attribute equals "true", ignoring case. A null, empty or other value
        // hides internal parties.
        return String.Compare(UserParams.GetAttribute<PartyTreeAttributes>(PartyTreeAttributes.ShowInternalParties), "true", StringComparison.OrdinalIgnoreCase) == 0;
      }
    }

    #endregion
  }

}
