<%@ Page Title="GALDENOR.Open.Api" Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" Inherits="GALDENOR.Open.Api.WebSample._Default" %>

<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="MainContent">
    <p>
        <asp:Literal ID="ltlUser" runat="server" />
        <asp:Button ID="BtnLogin" runat="server" Text="登录" OnClick="BtnLogin_Click" />
    </p>
    <p>
        <asp:TextBox ID="txtStatues" runat="server" Columns="60" />
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:Button ID="BtnUpdate" runat="server" Text="发送" OnClick="BtnUpdate_Click" />
    </p>
    <asp:GridView ID="gvStatues" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="Text" HeaderText="微博" />
            <asp:BoundField DataField="CreatedAt" HeaderText="时间" />
        </Columns>
    </asp:GridView>
    <asp:TextBox ID="txtMsg" runat="server" TextMode="MultiLine" Rows="5" Columns="60" />
</asp:Content>
