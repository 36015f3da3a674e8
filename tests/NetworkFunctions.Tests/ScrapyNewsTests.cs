/*
 * Runs ScrapyNews.get_news_from_url against a one-shot HTTP server on loopback. Serve takes a free
 * port, answers exactly one request with the given status and body, and hands back the query
 * string that request carried. One test checks the start parameter, the raw body and the parsed
 * fields. The theory checks that a failing status, a JSON object and a JSON null each give null
 * news with a reason.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NetworkFunctions;
using Xunit;

public class ScrapyNewsTests
{
    /// <summary>
    /// Plays the news service on 127.0.0.1 for one request: answers with status and body, and
    /// hands back the query string the request carried.
    /// </summary>
    private static (string url, Task<string> query) Serve(int status, string body)
    {
        // Port 0 lets the system choose a free port, and the probe is stopped so HttpListener can
        // bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        string url = $"http://127.0.0.1:{port}/api/get_news_dates";
        var listener = new HttpListener();
        // HttpListener only accepts prefixes that end in a slash.
        listener.Prefixes.Add(url + "/");
        listener.Start();
        var query = Task.Run(() =>
        {
            // Disposing the listener after the single request frees the port.
            using (listener)
            {
                HttpListenerContext context = listener.GetContext();
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                // The query keeps its leading question mark, for example "?start=2026-12-14".
                return context.Request.Url.Query;
            }
        });
        return (url, query);
    }

    [Fact]
    public async Task DownloadsAndParsesTheCalendar()
    {
        const string body = "[{\"NewsName\":\"CPI m/m\",\"ReleaseDate\":\"2026-12-14T13:30:00Z\",\"Priority\":\"1\"},"
            + "{\"NewsName\":\"Crude Oil Inventories\",\"ReleaseDate\":\"2026-12-14T15:30:00Z\",\"Priority\":\"2\"}]";
        var (url, query) = Serve(200, body);

        // The 09:30 time of day is dropped, because only the yyyy-MM-dd date goes into the start
        // parameter.
        var news = new ScrapyNews().get_news_from_url(url, new DateTime(2026, 12, 14, 9, 30, 0), out string json, out string error);

        Assert.Equal("", error);
        Assert.Equal(body, json);
        // WaitAsync bounds the wait, so a request that never arrives fails the test after ten
        // seconds instead of hanging it.
        Assert.Equal("?start=2026-12-14", await query.WaitAsync(TimeSpan.FromSeconds(10)));
        Assert.Equal(2, news.Count);
        Assert.Equal("CPI m/m", news[0].NewsName);
        Assert.Equal(new DateTime(2026, 12, 14, 13, 30, 0, DateTimeKind.Utc), news[0].ReleaseDate);
        Assert.Equal(DateTimeKind.Utc, news[0].ReleaseDate.Kind);
        Assert.Equal("1", news[0].Priority);
        Assert.Equal("Crude Oil Inventories", news[1].NewsName);
        Assert.Equal("2", news[1].Priority);
    }

    [Theory]
    [InlineData(500, "[]")]
    [InlineData(200, "{\"message\":\"no such calendar\"}")]
    [InlineData(200, "null")]
    public async Task FailedRequestGivesNullAndTheReason(int status, string body)
    {
        var (url, query) = Serve(status, body);

        var news = new ScrapyNews().get_news_from_url(url, new DateTime(2026, 12, 14), out string json, out string error);

        await query.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Null(news);
        Assert.NotEmpty(error);
    }
}
