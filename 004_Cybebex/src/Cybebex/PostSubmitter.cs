using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Cybebex
{
    /// <summary>
    /// Sends the PostItems as an HTML form to Url: urlencoded in the body (Post) or in the query
    /// string (Get). The answer text is returned and reported through debuglogsendresponse.
    /// </summary>
    public class PostSubmitter
    {
        public enum PostTypeEnum
        {
            Get,
            Post
        }

        public static event Action<bool, string> debuglogsendresponse;

        public Dictionary<string, string> PostItems = new Dictionary<string, string>();
        public string Url;
        public string Who;
        public int sendtype;
        public PostTypeEnum Type = PostTypeEnum.Post;

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        public string Post2(string who)
        {
            bool ok = false;
            string result;
            try
            {
                var form = new FormUrlEncodedContent(PostItems);
                HttpResponseMessage resp;
                if (Type == PostTypeEnum.Get)
                    resp = client.GetAsync(Url + (Url.Contains("?") ? "&" : "?") + form.ReadAsStringAsync().Result).Result;
                else
                    resp = client.PostAsync(Url, form).Result;
                result = resp.Content.ReadAsStringAsync().Result;
                ok = resp.IsSuccessStatusCode;
            }
            catch (Exception e)
            {
                Logging.WriteLogEntry(e, "PostSubmitter " + who);
                result = (e.InnerException ?? e).Message;
            }
            if (debuglogsendresponse != null)
                debuglogsendresponse(ok, result);
            return result;
        }
    }
}
