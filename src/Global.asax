<%@ Application Inherits="DirectoryService.Global" %>
