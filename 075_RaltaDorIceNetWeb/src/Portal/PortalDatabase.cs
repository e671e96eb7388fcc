/*
 * Wraps an IDatabaseRepository with one method per portal operation on portlets, pages, portlet
 * placement on pages and per-user portlet data. Each method builds a query object and asks it for
 * its own parameters object. It casts that object to the query's nested Parameters type and fills
 * it, then runs it through the repository's ExecuteQuery and casts the returned object to the
 * query's nested Result type to read the answer. Methods that take a user name first resolve it to
 * a party id through GetPartyByName, because the queries are keyed by id. The repository is the
 * only state kept, so calls need no particular order, except that SetPortletData runs
 * DeletePortletData itself.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web.Portal.Query;

namespace RaltaDor.IceNet.Web.Portal
{
   public class PortalDatabase
   {
      /// <summary>
      /// Set only in the constructor, and every query in the class runs through it.
      /// </summary>
      private IDatabaseRepository _rep;

      public PortalDatabase(IDatabaseRepository pRepository)
      {
         _rep = pRepository;
      }

      public List<PortletInfo> GetAllPortlets()
      {
         GetAllPortletsQuery qry = new GetAllPortletsQuery();
         // This query takes no inputs, so its parameters object is passed on exactly as returned.
         // Both casts rely on the query handing back its own nested types; a mismatch throws
         // InvalidCastException.
         GetAllPortletsQuery.Result res = (GetAllPortletsQuery.Result)this._rep.ExecuteQuery(qry, qry.GetParameters());

         return res.Portlets;
      }

      public PortletInfo GetPortlet(String id)
      {
         GetPortletQuery qry = new GetPortletQuery();
         // GetParameters returns a general type, so it must be cast to this query's nested
         // Parameters type before PortletId can be set.
         GetPortletQuery.Parameters par = (GetPortletQuery.Parameters)qry.GetParameters();
         par.PortletId = id;

         GetPortletQuery.Result res = (GetPortletQuery.Result)this._rep.ExecuteQuery(qry, par);

         return res.Portlet;
      }

      /// <summary>
      /// Returns the id that the create query reports in its Result for the new portlet.
      /// </summary>
      public String CreatePortlet(String name, String displayName, String description, String portletType)
      {
         CreatePortletQuery qry = new CreatePortletQuery();
         CreatePortletQuery.Parameters par = (CreatePortletQuery.Parameters)qry.GetParameters();
         par.Name = name;
         par.DisplayName = displayName;
         par.Description = description;
         par.PortletType = portletType;

         CreatePortletQuery.Result res = (CreatePortletQuery.Result)this._rep.ExecuteQuery(qry, par);

         return res.PortletId;
      }

      public void UpdatePortlet(PortletInfo sPortlet)
      {
         UpdatePortletQuery qry = new UpdatePortletQuery();
         UpdatePortletQuery.Parameters par = (UpdatePortletQuery.Parameters)qry.GetParameters();
         // The whole PortletInfo is handed to the query rather than single fields, so what gets
         // written is decided by the query from that object.
         par.Portlet = sPortlet;
         UpdatePortletQuery.Result res = (UpdatePortletQuery.Result)this._rep.ExecuteQuery(qry, par);
      }

      public void DeletePortlet(String id)
      {
         DeletePortletQuery qry = new DeletePortletQuery();
         DeletePortletQuery.Parameters par = (DeletePortletQuery.Parameters)qry.GetParameters();
         par.PortletId = id;
         DeletePortletQuery.Result res = (DeletePortletQuery.Result)this._rep.ExecuteQuery(qry, par);
      }

      public List<PageInfo> GetPagesByUser(String userName)
      {
         GetPagesByUserQuery qry = new GetPagesByUserQuery();
         GetPagesByUserQuery.Parameters par = (GetPagesByUserQuery.Parameters)qry.GetParameters();
         // The query is keyed by user id, so the user name is first resolved to a party through
         // the repository and that party's Id is used.
         par.UserId = this._rep.GetPartyByName(userName).Id;

         GetPagesByUserQuery.Result res = (GetPagesByUserQuery.Result)this._rep.ExecuteQuery(qry, par);

         return res.Pages;
      }

      public PageInfo GetPage(string id)
      {
         GetPageQuery qry = new GetPageQuery();
         GetPageQuery.Parameters par = (GetPageQuery.Parameters)qry.GetParameters();
         par.PageId = id;

         GetPageQuery.Result res = (GetPageQuery.Result)this._rep.ExecuteQuery(qry, par);

         return res.Page;
      }

      public String CreatePage(string name, string description, string userName)
      {
         CreatePageQuery qry = new CreatePageQuery();
         CreatePageQuery.Parameters par = (CreatePageQuery.Parameters)qry.GetParameters();
         par.Name = name;
         par.Description = description;
         // The new page is tied to the id of the party found for userName, not to the name itself.
         par.UserId = this._rep.GetPartyByName(userName).Id;

         CreatePageQuery.Result res = (CreatePageQuery.Result)this._rep.ExecuteQuery(qry, par);

         return res.PageId;
      }

      public void UpdatePage(PageInfo sPage)
      {
         UpdatePageQuery qry = new UpdatePageQuery();
         UpdatePageQuery.Parameters par = (UpdatePageQuery.Parameters)qry.GetParameters();
         par.Page = sPage;
         UpdatePageQuery.Result res = (UpdatePageQuery.Result)this._rep.ExecuteQuery(qry, par);
      }

      public void DeletePage(String id)
      {
         DeletePageQuery qry = new DeletePageQuery();
         DeletePageQuery.Parameters par = (DeletePageQuery.Parameters)qry.GetParameters();
         par.PageId = id;
         DeletePageQuery.Result res = (DeletePageQuery.Result)this._rep.ExecuteQuery(qry, par);
      }

      public void OrderPages(string[] aOrderedPageIds)
      {
         OrderPagesQuery qry = new OrderPagesQuery();
         OrderPagesQuery.Parameters par = (OrderPagesQuery.Parameters)qry.GetParameters();
         // The array is passed through as given, so the order of ids in it is the order handed to
         // the query; this method checks neither its length nor duplicates.
         par.OrderedPageIds = aOrderedPageIds;

         OrderPagesQuery.Result res = (OrderPagesQuery.Result)this._rep.ExecuteQuery(qry, par);      
      }

      public List<PortletInfo> GetPortletsByPage(string pageId)
      {
         GetPortletsByPageQuery qry = new GetPortletsByPageQuery();
         GetPortletsByPageQuery.Parameters par = (GetPortletsByPageQuery.Parameters)qry.GetParameters();
         par.PageId = pageId;

         GetPortletsByPageQuery.Result res = (GetPortletsByPageQuery.Result)this._rep.ExecuteQuery(qry, par);
         return res.Portlets;
      }

      public void AddPortletToPage(string pageId, string portletId)
      {
         AddPortletToPageQuery qry = new AddPortletToPageQuery();
         AddPortletToPageQuery.Parameters par = (AddPortletToPageQuery.Parameters)qry.GetParameters();
         par.PageId = pageId;
         par.PortletId = portletId;
         AddPortletToPageQuery.Result res = (AddPortletToPageQuery.Result)this._rep.ExecuteQuery(qry, par);
      }

      public void RemovePortletFromPage(string pageId, string portletId)
      {
         RemovePortletFromPageQuery qry = new RemovePortletFromPageQuery();
         RemovePortletFromPageQuery.Parameters par = (RemovePortletFromPageQuery.Parameters)qry.GetParameters();
         par.PageId = pageId;
         par.PortletId = portletId;
         RemovePortletFromPageQuery.Result res = (RemovePortletFromPageQuery.Result)this._rep.ExecuteQuery(qry, par);
      }

      public void OrderPortlets(string pageId, string[] aOrderedPortletIds)
      {
         OrderPortletsQuery qry = new OrderPortletsQuery();
         OrderPortletsQuery.Parameters par = (OrderPortletsQuery.Parameters)qry.GetParameters();
         par.PageId = pageId;
         // Works the same way as OrderPages, but scoped to one page through pageId.
         par.OrderedPortletsIds = aOrderedPortletIds;

         OrderPortletsQuery.Result res = (OrderPortletsQuery.Result)this._rep.ExecuteQuery(qry, par);
      }

      public List<PortletDataInfo> GetPortletData(string pageId)
      {
         GetPortletDataByPageQuery qry = new GetPortletDataByPageQuery();
         GetPortletDataByPageQuery.Parameters par = (GetPortletDataByPageQuery.Parameters)qry.GetParameters();
         par.PageId = pageId;

         GetPortletDataByPageQuery.Result res = (GetPortletDataByPageQuery.Result)this._rep.ExecuteQuery(qry, par);
         return res.PortletData;
      }

      /// <summary>
      /// Groups the page's portlet data by PortletId. For rows returned as A1, B1, A2 (for portlets
      /// A, B, A), the result is {A: [A1, A2], B: [B1]}, and each list keeps the order in which
      /// GetPortletData returned the rows. An empty list gives an empty dictionary. A row with a
      /// null PortletId makes the dictionary lookup throw ArgumentNullException.
      /// </summary>
      public Dictionary<string, List<PortletDataInfo>> GetPortletDataDictionary(string pageId)
      {
         List<PortletDataInfo> ltData = this.GetPortletData(pageId);
         Dictionary<string, List<PortletDataInfo>> aDict = new Dictionary<string, List<PortletDataInfo>>();
         //Group the data by portlet
         foreach (PortletDataInfo pdi in ltData)
         {
            List<PortletDataInfo> ltMyData = null;
            if (!aDict.TryGetValue(pdi.PortletId, out ltMyData))
            {
               ltMyData = new List<PortletDataInfo>();
            }
            ltMyData.Add(pdi);
            // For a new key this stores the fresh list; for an existing key it writes back the
            // same list reference, so nothing changes.
            aDict[pdi.PortletId] = ltMyData; 
         }
         return aDict;
      }

      public List<PortletDataInfo> GetPortletDataByUser(string userName, string portletId)
      {
         GetPortletDataByUserByPortlet qry = new GetPortletDataByUserByPortlet();
         GetPortletDataByUserByPortlet.Parameters par = (GetPortletDataByUserByPortlet.Parameters)qry.GetParameters();
         // Data is filtered by both the resolved user id and the portlet id.
         par.UserId = _rep.GetPartyByName(userName).Id;
         par.PortletId = portletId;

         GetPortletDataByUserByPortlet.Result res = (GetPortletDataByUserByPortlet.Result)this._rep.ExecuteQuery(qry, par);

         return res.PortletData;
      }

      /// <summary>
      /// Replaces a user's data for one portlet in two steps: DeletePortletData runs with the same
      /// user name and portlet id, then the set query writes ltData. Keep the delete first, so the
      /// set query writes after the delete query has run for this user and portlet.
      /// DeletePortletData resolves the user name again on its own, so the repository lookup
      /// happens twice per call.
      /// </summary>
      public void SetPortletData(string userName, string portletId, List<PortletDataInfo> ltData)
      {
         string uid = _rep.GetPartyByName(userName).Id;

         this.DeletePortletData(userName, portletId);

         SetPortletDataQuery qry = new SetPortletDataQuery();
         SetPortletDataQuery.Parameters par = (SetPortletDataQuery.Parameters)qry.GetParameters();
         par.UserId = uid;
         par.PortletId = portletId;
         par.PortletData = ltData;

         SetPortletDataQuery.Result res = (SetPortletDataQuery.Result)this._rep.ExecuteQuery(qry, par);
      }

      public void DeletePortletData(string userName, string portletId)
      {
         DeletePortletDataQuery qry = new DeletePortletDataQuery();
         DeletePortletDataQuery.Parameters par = (DeletePortletDataQuery.Parameters)qry.GetParameters();
         par.UserId = _rep.GetPartyByName(userName).Id;
         par.PortletId = portletId;

         DeletePortletDataQuery.Result res = (DeletePortletDataQuery.Result)this._rep.ExecuteQuery(qry, par);
      }
   }
}
