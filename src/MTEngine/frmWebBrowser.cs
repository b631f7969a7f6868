/*
 * Windows Forms window hosting a docked WebBrowser, so a caller can load a page by GET or by a
 * UTF-8 form POST, poll NavFinished until the DocumentCompleted event sets it, and then read the
 * loaded page's HTML.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace MTEngine
{
    /// <summary>
    /// web浏览组件窗体 供机器翻译引擎以浏览器方式取得翻译结果
    /// </summary>
    public class frmWebBrowser : Form
    {
        /// <summary>
        /// web浏览组件
        /// </summary>
        private WebBrowser webBrowser;

        /// <summary>
        /// 页面是否加载完成
        /// </summary>
        public bool NavFinished;

        /// <summary>
        /// 构造方法
        /// </summary>
        public frmWebBrowser()
        {
            webBrowser = new WebBrowser();
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
            Controls.Add(webBrowser);
        }

        /// <summary>
        /// 页面加载完成
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Only ever set to true here, so a caller waiting on a new navigation has to clear it
            // first; a page with frames can raise this event more than once.
            NavFinished = true;
        }

        /// <summary>
        /// 浏览指定网页
        /// </summary>
        /// <param name="url">网址</param>
        public void Navigate(string url)
        {
            webBrowser.Navigate(url);
        }

        /// <summary>
        /// 以表单POST方式浏览指定网页
        /// </summary>
        /// <param name="url">网址</param>
        /// <param name="postStr">POST的表单数据</param>
        public void Navigate(string url, string postStr)
        {
            // The empty string is the target frame name; the form data is sent as UTF-8 bytes, and
            // the extra-headers argument carries the urlencoded Content-Type ending in CRLF.
            webBrowser.Navigate(url, "", Encoding.UTF8.GetBytes(postStr), "Content-Type: application/x-www-form-urlencoded\r\n");
        }

        /// <summary>
        /// 返回浏览器当前页面的html文本 没有页面时返回空串
        /// </summary>
        /// <returns></returns>
        public string GetHtmlDocText()
        {
            try
            {
                // Body.Parent is the html element, so OuterHtml yields the whole page; with no
                // document loaded the null reference lands in the catch.
                return webBrowser.Document.Body.Parent.OuterHtml;
            }
            catch
            {
                return "";
            }
        }
    }
}
