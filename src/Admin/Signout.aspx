<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Admin.Signout" %>
