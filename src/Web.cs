/*
 * Sends a synchronous form-encoded POST built from alternating name and value arguments and
 * returns the response body as text. Each pair is URL-encoded, joined with ampersands and sent as
 * ASCII bytes.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

namespace QuaveRen
{
    public class Web
    {
        public static string GetPost(string Url, params string[] postdata)
        {
            string sendData = string.Empty;
            string strResult = string.Empty;

            System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
            
            // An odd argument count returns an empty string before any request is made.
            if (postdata.Length % 2 != 0)
            {
                return string.Empty;
            }
            for (int i = 0; i < postdata.Length; i += 2)
            {
                // For example ("a","1","b","x y") builds "&a=1&b=x+y"; the leading ampersand is
                // removed below.
                sendData += string.Format("&{0}={1}", WebUtility.UrlEncode(postdata[i]), WebUtility.UrlEncode(postdata[i + 1]));
            }

                sendData = sendData.Remove(0, 1);

                byte[] post = ascii.GetBytes(sendData);
            

            try
            {
                // Turns off the Expect: 100-continue handshake, so the body goes out with the
                // headers.
                ServicePointManager.Expect100Continue = false;

                WebRequest requestPost = WebRequest.Create(Url);
                requestPost.Method = "POST";
                requestPost.ContentType = "application/x-www-form-urlencoded";
                requestPost.ContentLength = post.Length;

                using (Stream requestStream = requestPost.GetRequestStream())
                {
                    requestStream.Write(post, 0, post.Length);
                }

                using (StreamReader postResultsS = new StreamReader(requestPost.GetResponse().GetResponseStream()))
                {
                    strResult = postResultsS.ReadToEnd();
                }
            }
            catch (Exception)
            {
                // Any failure here, including an error HTTP status, gives null rather than the
                // empty string used for bad arguments.
                strResult = null;
            }
            return strResult;
        }
    }
}
