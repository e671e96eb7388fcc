<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ModelImplRepositoryControl" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- The implementations registered for the object types (by type id): method factories and event (trigger) factories. --%>
<table class="ice_datatable">
    <tr><th>Object type</th><th>Interface</th><th>Implementation</th></tr>
<% foreach (IObjType objType in m_aAllObjTypes) {
       IDictionary<string, string> methods;
       IDictionary<string, IList<string>> triggers;
       if (m_dcObjTypeFactories.TryGetValue(objType.Id, out methods) && methods != null) {
           foreach (KeyValuePair<string, string> method in methods) { %>
    <tr><td><a href="objtype_details.aspx?otid=<%= Url(objType.Id) %>"><%= Html(objType.Name) %></a></td><td><%= Html(method.Key) %></td><td><%= Html(method.Value) %></td></tr>
<%         }
       }
       if (m_dcTriggerFactories.TryGetValue(objType.Id, out triggers) && triggers != null) {
           foreach (KeyValuePair<string, IList<string>> trigger in triggers) { %>
    <tr><td><a href="objtype_details.aspx?otid=<%= Url(objType.Id) %>"><%= Html(objType.Name) %></a></td><td><%= Html(trigger.Key) %></td><td><%= Html(string.Join(", ", trigger.Value)) %></td></tr>
<%         }
       }
   } %>
</table>
