using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;

using Newtonsoft.Json;



namespace NetworkFunctions
{
    /// <summary>
    /// Downloads the news calendar: GET url?start=yyyy-MM-dd answers with a JSON array of News.
    /// </summary>
    public class ScrapyNews
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Returns the releases from the start's date on, with the raw body in json. On any failure
        /// it returns null and error tells why; on success error is empty.
        /// </summary>
        public List<News> get_news_from_url(string url, DateTime start, out string json, out string error)
        {
            json = null;
            error = "";
            try
            {
                string request = url + "?start=" + start.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                using (HttpResponseMessage response = client.GetAsync(request).GetAwaiter().GetResult())
                {
                    json = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = string.Format("news request {0} failed: {1} {2}", request, (int)response.StatusCode, response.ReasonPhrase);
                        return null;
                    }
                }

                List<News> news = JsonConvert.DeserializeObject<List<News>>(json);
                if (news == null)
                {
                    error = "news answer is not a list: " + json;
                }
                return news;
            }
            catch (Exception e)
            {
                error = "news request failed: " + e.Message;
                return null;
            }
        }
    }

}
