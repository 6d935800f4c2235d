<%@ WebService Language="c#" Class="DirectoryService.PendingLinkService" %>
