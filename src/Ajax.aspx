<%@ Page language="c#" AutoEventWireup="false" Inherits="DirectoryService.Ajax" %>
