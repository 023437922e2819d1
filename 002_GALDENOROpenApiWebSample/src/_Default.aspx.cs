/*
 * Signs a user in through an OAuth exchange, then posts statuses and shows the home timeline. The
 * login button creates an OAuthService, keeps it in session, fetches a request token and redirects
 * to the authorization URL. That URL returns to this page with oauth_token and oauth_verifier.
 * Page_Load then trades the verifier for an access token, verifies the credentials and stores the
 * screen name. The session-held service and screen name carry state between requests.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GALDENOR.Open.Api;

namespace GALDENOR.Open.Api.WebSample
{
    public partial class _Default : System.Web.UI.Page
    {
        private OAuthService oauthService;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The page object is new on each request, so the service comes back only from session.
            if (Session["OAuthService"] != null)
                oauthService = Session["OAuthService"] as OAuthService;
            
            //已经授权直接完成登陆
            if (Session["ScreenName"] != null)
            {
                ltlUser.Text = Session["ScreenName"].ToString();
                BtnLogin.Visible = false;
                HomeTimeLine();
            }

            //开启授权回调
            // Relies on line 19 having restored the service from session; if the session expired,
            // the callback is passed over and the login button stays, to sign in again.
            if (!IsPostBack && oauthService != null && !string.IsNullOrEmpty(Request.QueryString["oauth_token"]))
            {
                // On the callback request the screen-name check above has already run, so the
                // timeline first appears on the next request.
                try
                {
                    // This must run before VerifyCredentials, which needs the access token.
                    oauthService.GetAccessToken(Request.QueryString["oauth_verifier"]);
                    Session["OAuthService"] = oauthService;
                    var user = oauthService.VerifyCredentials();
                    Session["ScreenName"] = user.ScreenName;
                    BtnLogin.Visible = false;
                }
                catch (Exception)
                {
                    throw;
                }
            }

        }

        #region //登录授权
        protected void BtnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                oauthService = new OAuthService("ConsumerKey", "ConsumerSecret");
                // It is stored before the redirect so the callback request can reach this service
                // and its request token.
                Session["OAuthService"] = oauthService;
                oauthService.GetRequestToken();
                Response.Redirect(oauthService.GetAuthorizationURL("http://localhost:3765/Default.aspx"));
            }
            catch (Exception ex)
            {
                txtMsg.Text += ex.Message+ "\n\n";
            }
        }
        #endregion

        #region //发送
        protected void BtnUpdate_Click(object sender, EventArgs e)
        {

            try
            {
                // With a file chosen, the status text goes with the upload; otherwise it is sent
                // alone.
                if (FileUpload1.HasFile)
                {
                    var fileBytes = FileUpload1.FileBytes;
                    var fileName = FileUpload1.FileName;
                    oauthService.Upload(fileName, fileBytes, txtStatues.Text);
                }
                else
                {
                    oauthService.Update(new Model.Statues() { Text = txtStatues.Text });
                }
                // The text is cleared only when sending succeeded, so text from a failed send
                // stays for another try.
                txtStatues.Text = "";
                HomeTimeLine();
            }
            catch (Exception ex)
            {
                txtMsg.Text += ex.Message + "\n\n";
            }
        
        }
        #endregion

        #region //获取最新的动态时间线
        private void HomeTimeLine()
        {
            var statues = oauthService.GetHomeTimeLine();
            gvStatues.DataSource = statues;
            gvStatues.DataBind();
            gvStatues.Visible = true;
        }
        #endregion
    }
}
