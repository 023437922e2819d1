namespace GALDENOR.Open.Api.WebSample
{
    public partial class _Default
    {
        protected global::System.Web.UI.WebControls.Literal ltlUser;

        protected global::System.Web.UI.WebControls.Button BtnLogin;

        protected global::System.Web.UI.WebControls.TextBox txtStatues;

        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;

        protected global::System.Web.UI.WebControls.Button BtnUpdate;

        protected global::System.Web.UI.WebControls.GridView gvStatues;

        protected global::System.Web.UI.WebControls.TextBox txtMsg;
    }
}
