<%@ WebService Language="c#" Class="DirectoryService.Admin.BrokenLinkService" %>
