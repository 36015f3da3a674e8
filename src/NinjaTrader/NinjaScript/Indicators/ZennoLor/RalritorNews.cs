/*
 * Draws vertical lines on the price panel for scheduled news releases fetched over HTTP, and marks
 * and announces each release 15 and 5 minutes ahead with diamonds, a sound and an e-mail.
 * OnStateChange sets defaults, maps micro contracts to their full-size names for an added data
 * series and builds the session iterator. OnBarUpdate tracks the current session's bounds,
 * downloads the list on the last bars when it is not loaded or the session end is reached, and
 * then checks alerts for the bar. The downloaded newslist is the shared state: CheckNews replaces
 * it, while OnRender and AlertNews only read it.
 */
#region Using declarations
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using SharpDX;
using SharpDX.DirectWrite;
using RalritorFunctions;
using NetworkFunctions;

using System.Net.Http;
using Newtonsoft.Json;
#endregion

// This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators.ZennoLor
{
	/// <summary>
	/// Displays scheduled news on the chart.
	/// </summary>
	public class RalritorNews : Indicator
	{
		private TimeSpan start1;
		private TimeSpan end1;
		private TimeSpan start2;
		private TimeSpan end2;
		private TimeSpan start3;
		private TimeSpan end3;

        /// <summary>
        /// Price distance added above the pivot when DrawAlertSignal places its text.
        /// </summary>
        private double txt_offset;
        private double ellipse_offset;
        private int circle_opacity;

        /// <summary>
        /// Built in DataLoaded from the primary Bars; OnBarUpdate moves it to each new session, and
        /// CheckAlerts and OnBarUpdate read its session begin and end.
        /// </summary>
        private NinjaTrader.Data.SessionIterator sessionIterator;
		internal int resetAlertAfterNoOfBars;
		private int linesBarsBack;
		private bool useTrendGrabber;
		private bool useSimPubNub;
		private bool useSimTrendGrabber;
		/// <summary>
		/// False until a download has run, and set back to false once a bar's time passes
		/// nextDownload, which makes OnBarUpdate fetch again.
		/// </summary>
		private bool loaded;
		/// <summary>
		/// Local time of the next daily refetch, derived from 12:50 UTC in OnBarUpdate.
		/// </summary>
		private DateTime nextDownload;
		/// <summary>
		/// Primary instrument's full name, with a micro prefix mapped to the full-size one; used
		/// for the added series, for the BTC test and in log lines.
		/// </summary>
		private string DataSeriesName;

        /// <summary>
        /// Gates both log overloads; when false they print nothing.
        /// </summary>
        public bool Debug;

        /// <summary>
        /// Null until the first CheckNews; after that it holds the last download result, which is
        /// null again whenever get_news_from_url returns null.
        /// </summary>
        private List<NetworkFunctions.News> newslist;

        /// <summary>
        /// Screen rectangle of each label drawn, keyed by its text, so draw_news_label can move a
        /// new label clear of earlier ones.
        /// </summary>
        private Dictionary<string, RectangleF> labels;
        private NinjaTrader.Gui.Tools.SimpleFont message_TextFont;

        private string NewsUrl;

        /// <summary>
        /// Plot indexes for line brushes: the default 0 is the "Higher Impact News" plot and 1 the
        /// "Lower Impact News" plot added in SetDefaults.
        /// </summary>
        public int NewsBrush_High;
        public int NewsBrush_Low = 1;

        private string LevelsUrl;
        // normalize crypto 5 digit prices to 3 digits

        private float CryptoPriceOffset; 

        /// <summary>
        /// Session bounds taken on each session's first bar; OnRender draws only releases that fall
        /// strictly between them.
        /// </summary>
        private DateTime start_of_session;
        private DateTime end_of_session;


        private string DefaultNewsSound;
        private int lastAlertBar;
        /// <summary>
        /// Keyed by release time, news name and alert colour, and never cleared here, so each entry
        /// stops a repeat sound or e-mail for that alert point of that release.
        /// </summary>
        private Dictionary<string, LineData> thisBarAlertd;
        /// <summary>
        /// The tag of every diamond drawn, so CheckAlerts can remove them all.
        /// </summary>
        private HashSet<string> diamondTags;
        private int alreadyAlertd;
        private int alreadyAlertdBar ;


        public RalritorNews()
        {
            thisBarAlertd = new Dictionary<string, LineData>();
            diamondTags = new HashSet<string>();

            // The license check below is skipped on these two machine names; its callback returns
            // false for Index instruments and true for any other type.
            if (Environment.MachineName != "DEVBOX-01" && Environment.MachineName != "DEVBOX-02")
            {
                VendorLicense("ZennoLor", "RalritorNews", @"https://shop.example/product/news/", "support@shop.example",
                    delegate
                    {
                        if (Instrument.MasterInstrument.InstrumentType == NinjaTrader.Cbi.InstrumentType.Index)
                        {
                            return false;
                        }
                        return true;
                    });
            }
        }

        protected override void OnStateChange()
        {
			if (State == State.SetDefaults)
			{
				Description									= @"ZennoLor RalritorNews™ automatically displays the news onto the chart.";
				Name										= "ZennoLor News";
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= true;
				DisplayInDataBox							= true;
				DrawOnPricePanel							= true;
				DrawHorizontalGridLines						= true;
				DrawVerticalGridLines						= true;
				PaintPriceMarkers							= true;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;

                EnableAlerts = true;
                ShowDiamond = true;
                EmailAlert = "";
                Debug = false;
                NewsUrl = @"https://api.example/api/v1.0/get_news_dates";

                ShowAllNews = true;
                RemovePassedNewsLines = false;
                TopOffset = 20;
                BottomOffset = 70;
                selectedColor = System.Windows.Media.Brushes.Black;
                selectedBgColor = System.Windows.Media.Brushes.White;
                ShowNewsLabels = true;

                // Relative path; Configure joins it under the user data folder unless it already
                // holds a drive separator.
                SoundFileName = System.IO.Path.Combine("bin", "Custom", "Indicators", "Indicators_ZennoLor", "Sounds", "NewsSounds.wav");

                IsSuspendedWhileInactive                    = true;

				// OnRender draws with these plots' brushes and stroke styles directly; plot 0
				// serves high-priority releases and plot 1 the rest.
				AddPlot(new Stroke(Brushes.Yellow, DashStyleHelper.Solid, 2), PlotStyle.Hash, "Higher Impact News");
				AddPlot(new Stroke(Brushes.Yellow, DashStyleHelper.Solid, 2), PlotStyle.Triangle, "Lower Impact News");

		        txt_offset								    = 3;
		        ellipse_offset							    = 2;
		        circle_opacity							    = 80;
				resetAlertAfterNoOfBars                     = 10;
				linesBarsBack                               = 2000;
				loaded                                      = false;

				DataSeriesName = "";

                // SimpleFont(Font Family, Size)  
                message_TextFont = new NinjaTrader.Gui.Tools.SimpleFont("Verdana", 10);

                // Created only in SetDefaults and never cleared, so stored label rectangles last
                // for the indicator's lifetime.
                labels = new Dictionary<string, RectangleF>();
                FontSize = 18; // different than message_TextFont font size
            }
            else if (State == State.Configure)
            {
                // Only the first matching micro prefix in this chain is replaced; e.g. a name
                // holding MNQ becomes the matching NQ name.
                DataSeriesName = BarsArray[0].Instrument.FullName;

                if (DataSeriesName.Contains("MNQ"))
                {
                    DataSeriesName = DataSeriesName.Replace("MNQ", "NQ");
                }
                // MES and MYM return data for ES and YM
                else if (DataSeriesName.Contains("MES"))
                {
                    DataSeriesName = DataSeriesName.Replace("MES", "ES");
                }
                else if (DataSeriesName.Contains("MYM"))
                {
                    DataSeriesName = DataSeriesName.Replace("MYM", "YM");
                }

                // Tested after the mapping, so it checks the possibly renamed symbol.
                if (DataSeriesName.Contains("BTC"))
                {
                    // normalize 5 digits to be like the 3 in other ind., e.g., NQ
                    CryptoPriceOffset = 10000f;
                }
                else
                {
                    CryptoPriceOffset = 0f;
                }

                // The added series has the same bar period as the primary; OnBarUpdate ignores its
                // updates through the BarsInProgress check.
                AddDataSeries(DataSeriesName, BarsArray[0].BarsPeriod);

                // A path holding a drive letter with colon-backslash is taken as absolute; any
                // other, such as the default, is combined under the user data folder.
                if (!SoundFileName.Contains(":\\"))
                    SoundFileName = System.IO.Path.Combine(NinjaTrader.Core.Globals.UserDataDir, SoundFileName);

            }
            else if (State == State.DataLoaded)
            {
                sessionIterator = new NinjaTrader.Data.SessionIterator(this.Bars);
            }
		}

        /// <summary>
        /// Prefixes the time of the last loaded bar and the series name; the args are passed to
        /// string.Format, so braces in msg act as placeholders.
        /// </summary>
        protected void log(string msg, params object[] args)
        {
            if (Debug)
            {
                Print(Bars.GetTime(Bars.Count - 1) + " News: " + DataSeriesName + ": " + string.Format(msg, args));
            }
        }
        /// <summary>
        /// Prints msg as is without formatting, so text with braces, such as raw JSON from
        /// CheckNews, goes through unchanged.
        /// </summary>
        protected void log(string msg)
        {
            if (Debug)
            {
                Print(Bars.GetTime(Bars.Count - 1) + " News: " + DataSeriesName + ": " + msg);
            }
        }

        /// <summary>
        /// Compares hours only, ignoring minutes: true when the release hour lies between the start
        /// and end hours inclusive; e.g. start 9:30, end 16:00 and release 9:05 give true, as 9 is
        /// not below 9.
        /// </summary>
        private bool is_news_worthy_time(DateTime ReleaseDate, DateTime dataseries_start_time, DateTime dataseries_end_time )
        {
            // is not worthy  
            if (ReleaseDate.Hour < dataseries_start_time.Hour || ReleaseDate.Hour > dataseries_end_time.Hour)
            {
            }
            else
            {
                return true; 
            }
            return false;
        }


        /// <summary>
        /// Draws text on a filled rectangle at pixel point (X, Y). Each other stored label whose
        /// rectangle holds the point moves it up by the text height plus 20 times TickSize, and
        /// later rectangles are tested against the moved point. The final rectangle then replaces
        /// any earlier one stored for the same text. The format, layout and both brushes are made
        /// on every call and disposed at the end.
        /// </summary>
        private void draw_news_label(string text, float X, float Y)
        {
            var point = new SharpDX.Vector2(X, Y);
            TextFormat chartFont = new TextFormat(NinjaTrader.Core.Globals.DirectWriteFactory, "Verdana", FontSize);


            // Layout is limited to the panel size, so its metrics give the box the text needs.
            var layout = new TextLayout(NinjaTrader.Core.Globals.DirectWriteFactory, text, chartFont, ChartPanel.W, ChartPanel.H);

            foreach (var pair in labels)
            {
                if (pair.Key != text)
                {
                    if (pair.Value.Contains(point))
                    {
                        // move it up by 20 ticks
                        point.Y = point.Y - (layout.Metrics.Height + (float)(20 * TickSize));
                    }
                }
            }
            var r = new RectangleF(point.X, point.Y, layout.Metrics.Width, layout.Metrics.Height);

            var backgroundBrush = selectedBgColor.ToDxBrush(RenderTarget);            
            var textBrush = selectedColor.ToDxBrush(RenderTarget);
            RenderTarget.DrawRectangle(r, backgroundBrush);
            RenderTarget.FillRectangle(r, backgroundBrush);
            
            if (! labels.ContainsKey(text))
            {
                labels.Add(text, r);
            }
            else
            {
                labels[text] = r;
            }                    
            
            // Text is drawn after the filled rectangle so it sits on top of it.
            RenderTarget.DrawTextLayout(point, layout, textBrush);
            layout.Dispose();
            chartFont.Dispose();
            backgroundBrush.Dispose();
            textBrush.Dispose();
        }


        /// <summary>
        /// Draws one vertical line per release inside the current session, plus its label when
        /// ShowNewsLabels is set. Runs on the render thread and reads the stored newslist once, so
        /// a download that replaces it meanwhile does not change the list being drawn.
        /// </summary>
        protected override void OnRender(NinjaTrader.Gui.Chart.ChartControl chartControl, NinjaTrader.Gui.Chart.ChartScale chartScale)
        {
            List<NetworkFunctions.News> news = newslist;
            if (news == null)
                return;

            news.ForEach(x =>
            {   
                DateTime newstime = RalritorFunctions.Ralritor.toLocalTime(x.ReleaseDate);
                float xPixel = chartControl.GetXByTime(newstime);                 

                // for bars that are looking back 
                double basePrice = Bars.GetClose(Bars.GetBar(newstime));
                // make sure we are still in the future, else the current bar will be incorrect
                if (newstime.CompareTo(Bars.GetTime(this.CurrentBar)) > 0)
                {
                    // Uses the close of the bar before the current one as the anchor for releases
                    // after the current bar.
                    basePrice = Bars.GetClose(this.CurrentBar - 1);
                }
                // Y pixel of basePrice shifted by BottomOffset ticks, less CryptoPriceOffset
                // ticks; e.g. BottomOffset -30 on a non-BTC series gives basePrice minus 30 ticks.
                // It is used only when BottomOffset is negative.
                float bottomOffset = chartScale.GetYByValue(basePrice - (float)(TickSize * (((-1) * BottomOffset + CryptoPriceOffset))));

                // Default ends in pixels: BottomOffset above the panel height and TopOffset above
                // the panel's Y, so a negative TopOffset moves the top end down.
                double bottomOfChart = ChartPanel.H - BottomOffset;
                double topOfChart = ChartPanel.Y + ((-1) * TopOffset);

                if (BottomOffset < 0)
                    bottomOfChart = bottomOffset; 

                // High-priority releases carry Priority "1"; all others are drawn only when
                // ShowAllNews is set.
                if (x.Priority == "1" || ShowAllNews)
                {
                    int selectedPlot = NewsBrush_High; 
                    if (x.Priority != "1")
                    {
                        selectedPlot = NewsBrush_Low; 
                    }

                    // Returning from the lambda skips just this release; ForEach goes on with the
                    // next one.
                    if (newstime <= Bars.GetTime(CurrentBar) && RemovePassedNewsLines)
                    {
                        return; 
                    }

                    if (newstime.CompareTo(start_of_session) > 0)
                    {
                        // Seconds are dropped from both session bounds, and both comparisons below
                        // are strict, so a release exactly on the start or end minute is not
                        // drawn.
                        DateTime dtStart = new DateTime(start_of_session.Year, start_of_session.Month, start_of_session.Day, start_of_session.Hour, start_of_session.Minute, 0);
                        DateTime dtEnd = new DateTime(end_of_session.Year, end_of_session.Month, end_of_session.Day, end_of_session.Hour, end_of_session.Minute, 0);

                        if (newstime.CompareTo(dtStart) > 0 && newstime.CompareTo(dtEnd) < 0)
                        {
                            if (ShowNewsLabels)
                            {
                                draw_news_label(x.NewsName, xPixel, (float)bottomOfChart);
                            }
                            

                            SharpDX.Vector2 p1 = new SharpDX.Vector2(xPixel, (float)bottomOfChart);
                            SharpDX.Vector2 p2 = new SharpDX.Vector2(xPixel, (float)topOfChart);

                            // Width 2 and the plot's stroke style; plot brushes and styles set in
                            // the UI therefore change the news lines.
                            RenderTarget.DrawLine(p1, p2, Plots[selectedPlot].BrushDX, 2,
                                ((NinjaTrader.Gui.Stroke)Plots[selectedPlot]).StrokeStyle);
                        }
                    }

                }
            });

        }   


		/// <summary>
		/// Downloads the releases for dataseries_start_time through ScrapyNews and stores the
		/// result in newslist, which OnRender and AlertNews read. A null result is stored as null,
		/// so neither draws nor alerts anything until the next download; the error text is logged.
		/// </summary>
		public void CheckNews(NinjaScriptBase owner, DateTime dataseries_start_time, DateTime dataseries_end_time)
        {
            log("Running checknews");
            if (owner == null)
                owner = this;
            log("CheckNews() at dataseries_start_time {0} at time: {1}", dataseries_start_time, Bars.GetTime(this.CurrentBar)); 

            if (newslist != null)
            {
                // Replaced by an empty list before the request is made, so a failed download
                // leaves no stale lines on the chart, and OnRender can go on through the old one.
                newslist = new List<NetworkFunctions.News>();
            }

            log("Trying news");
            string json;
            string error;
            NetworkFunctions.ScrapyNews scraper = new NetworkFunctions.ScrapyNews();

            newslist = scraper.get_news_from_url(NewsUrl, dataseries_start_time, out json, out error);
            log(error);
            if (newslist == null)
            {
                return;
            }
            log("json: " + json);
        }

        /// <summary>
        /// Processes closed primary bars: refreshes the session bounds on a session's first bar,
        /// decides whether the news list must be downloaded, then checks alerts for the bar. Any
        /// exception inside is caught and printed rather than passed on to NinjaTrader.
        /// </summary>
        protected override void OnBarUpdate()
        {
            if (BarsInProgress != 0)
                return;

            if (Bars == null || CurrentBar < 0)
                return;

            if (Bars.IsFirstBarOfSession)
            {
                // With Time[0] and true, the iterator moves to the session holding this bar; its
                // begin and end feed OnRender's window and the alert replay.
                sessionIterator.GetNextSession(Time[0], true);
                start_of_session = sessionIterator.ActualSessionBegin;
                end_of_session = sessionIterator.ActualSessionEnd;
            }

            DateTime bartime = Bars.GetTime(CurrentBar);
            // Forces a new download once the bar time passes the scheduled daily time.
            if (bartime > nextDownload)
            {
                loaded = false;
            }

            try
            {
                // Only the last two bars may download, so historical processing does not fetch on
                // every bar; e.g. with 500 bars loaded, bars 498 and 499 qualify.
                if (CurrentBar >= (Bars.Count - 2))
                {
                    DateTime now = Bars.GetTime(CurrentBar);
                    log("current: {0}, end of session: {1}", now, sessionIterator.ActualSessionEnd);

                    // Besides a missing load, a bar stamped exactly at the session end also
                    // triggers a download.
                    if (!loaded || now.CompareTo(sessionIterator.ActualSessionEnd) == 0)
                    {
                        DateTime start, stop; 
                        // Start is the time of bar index 1, near the beginning of loaded history.
                        start = Bars.GetTime(1);
                        stop = sessionIterator.ActualSessionEnd;
                        if (now.CompareTo(stop) == 0)
                        {
                            // at the end of the session use today's date for start and end
                            DateTime today = DateTime.Now;
                            // Keeps the clock times of start and stop but moves both onto today's
                            // date from the local clock.
                            start = new DateTime(today.Year, today.Month, today.Day, start.Hour, start.Minute, start.Second);
                            stop = new DateTime(today.Year, today.Month, today.Day, stop.Hour, stop.Minute, stop.Second);
                        }
                        log("start: {0}, end: {1}", start, stop);
                            
                        CheckNews(this, start, stop);
                        loaded = true;
                    }
                    else
                        log("already loaded news");

                    // The next download is 12:50 UTC on the bar's date in local time, or the day
                    // after if the bar is not before it; e.g. in a zone five hours behind UTC that
                    // is 7:50, so a 9:00 bar schedules 7:50 the next day.
                    DateTime t = new DateTime(bartime.Year, bartime.Month, bartime.Day, 12, 50, 0, DateTimeKind.Utc);

                    t = t.ToLocalTime();
                    if (t > bartime)
                    {
                        nextDownload = t;
                    }
                    else
                    {
                        nextDownload = t.AddDays(1);
                    }
                }

                // Passing CurrentBar as idx is what lets Alert record, sound and mail an alert;
                // the diamond is drawn either way.
                CheckAlerts(true, CurrentBar);
            }
            catch (Exception e)
            {
                Print(e);
            }
        }

		/// <summary>
		/// Public entry that rebuilds all diamonds for the session through the parameterless
		/// CheckAlerts.
		/// </summary>
		public void Invalidated()
		{
			CheckAlerts();
		}

		/// <summary>
		/// Removes every diamond recorded in diamondTags and resets the counters, then replays the
		/// alert check with sound and mail off for bars from the session's first bar. Only bars
		/// more than 20 before the current one are replayed; e.g. with CurrentBar 100 and the
		/// session starting at bar 60, bars 60 to 79 are checked. thisBarAlertd is not touched, so
		/// alerts already sent stay recorded.
		/// </summary>
		private void CheckAlerts()
		{
			foreach (string tag in diamondTags)
				RemoveDrawObject(tag);
			diamondTags.Clear();
			alreadyAlertd = 0;
			alreadyAlertdBar = 0;
			int startBar = Bars.GetBar(this.sessionIterator.ActualSessionBegin);
			for (int index = startBar; index < CurrentBar; ++index)
			{
                if (index < CurrentBar - 20)
                    CheckAlerts(false, index);
            }

		}

		/// <summary>
		/// Bars before the current session's start are skipped, so earlier sessions get no diamonds
		/// or alerts.
		/// </summary>
		private void CheckAlerts(bool allowAlerts, int idx)
		{
			if (Bars.GetTime(idx).CompareTo(this.sessionIterator.ActualSessionBegin) >= 0 ) 
			{
                AlertNews(allowAlerts, idx);
			}
        }

		/// <summary>
		/// Draws a red dashed line at pivPrice from bar barNo to the current bar, with blue text
		/// txt_offset above it. The fixed tags "upper" and "upper_Text" make each call replace the
		/// previous line and text. The log line fires only when the current bar's time equals one
		/// fixed timestamp.
		/// </summary>
		private void DrawAlertSignal(String name, Boolean makeBarsHollow, int sign, double price, double pivPrice, int barNo)
		{

			if(Time[0] == new DateTime(2019, 12, 4, 8, 30, 0))
			{
				log("Plot Signal {0} lvlPrice:{1} pivPrice:{2} {3} {4} {5}", sign, price, pivPrice, name, CurrentBar, Time[0]);
			}
			Draw.Line(this, "upper", false, CurrentBar-barNo, pivPrice , 0, pivPrice, Brushes.Red, DashStyleHelper.Dash, 3);
			Draw.Text(this, "upper_Text", "alert_signal", CurrentBar-barNo, pivPrice + this.txt_offset, Brushes.Blue);
		}

		/// <summary>
		/// For each release, takes alert points 15 and 5 minutes ahead and fires when one falls in
		/// the 3 minutes ending at bar idx's time, start inclusive and end exclusive. Example: a
		/// release at 8:30 gives 8:15 and 8:25; a bar at 8:17 covers 8:14 to 8:17 and catches 8:15
		/// in yellow, while a bar at 8:28 catches 8:25 in red.
		/// </summary>
		private void AlertNews(bool allowAlerts, int idx)
        {
            if (newslist == null)
            {
                return; 
            }

            newslist.ForEach(x =>
            {
                DateTime newstime = RalritorFunctions.Ralritor.toLocalTime(x.ReleaseDate);

                DateTime time1 = newstime.Subtract(new TimeSpan(0, 15, 0));
                DateTime time2 = newstime.Subtract(new TimeSpan(0, 5, 0));

                int offset = 3;
                bool sound1 = time1.CompareTo(Bars.GetTime(idx).AddMinutes(-offset)) >= 0 && time1.CompareTo(Bars.GetTime(idx)) < 0;
                    
                bool sound2 = time2.CompareTo(Bars.GetTime(idx).AddMinutes(-offset)) >= 0 && time2.CompareTo(Bars.GetTime(idx)) < 0;

                if (sound1 == true || sound2 == true)
                {
                    string msg = String.Format("{0} @ News Alert: {1} Time1: {2} Time2: {3} NewsName: {4}", Instrument.FullName, Bars.BarsPeriod,
                        time1, time2, x.NewsName);

                    log("AlertNews msg: {0}  with allowAlerts set to: {1} ", msg, allowAlerts);

                    LineData alertInfo = new LineData();

                    alertInfo.StartTime = newstime;
                    alertInfo.EndTime = newstime;
                    // The diamond is placed at Price2, 100 ticks below Close[0], when sign is
                    // positive and at Price1, 200 ticks above, otherwise; AlertNews always passes
                    // sign 1.
                    alertInfo.Price1 = Close[0] + TickSize * 200.0;
                    alertInfo.Price2 = Close[0] - TickSize * 100.0;
                    // Release time as text, used by Alert as the first part of the de-duplication
                    // key.
                    alertInfo.Tag = newstime.ToString();
                    alertInfo.Color = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.BlueViolet);

                    alertInfo.Priority = x.Priority == "1" ? "High" : "Low";

                    if (sound1 && !sound2)
                    {
                        Alert(allowAlerts, alertInfo, idx, x.NewsName, 1, Brushes.Yellow);
                    }
                    else if (!sound1)
                    {
                        if (sound2)
                        {
                            Alert(allowAlerts, alertInfo, idx, x.NewsName, 1, Brushes.Red);
                        }
                    }
                }
            });

        }

		/// <summary>
		/// Draws the diamond for every bar checked, then sounds and mails at most once per key, and
		/// only when idx is the current bar and allowAlerts is true. Replayed bars never record the
		/// key, so they cannot block a later live alert.
		/// </summary>
		private void Alert(bool allowAlerts, LineData alertInfo, int idx, string msg, int sign, SolidColorBrush brush)
		{
			// The same on every bar whose window holds the alert point: the colour tells the
			// 15-minute alert from the 5-minute one.
			string key = alertInfo.Tag + " " + msg + " " + brush.Color;
			if (ShowDiamond)
			{
                // diamond at the start of the news line
                DateTime dateTime = alertInfo.StartTime;
                // The tag includes the bar index, so each bar keeps its own diamond. CheckAlerts
                // removes every tag kept in diamondTags.
                string tag = "dia_" + idx.ToString() + key;
                // Recorded so the parameterless CheckAlerts can remove this diamond later.
                diamondTags.Add(tag);
                Draw.Diamond(this, tag, false, dateTime, sign > 0 ? alertInfo.Price2 : alertInfo.Price1, brush);
            }

			// A key already sent or a bar other than the current one stops here, after the diamond
			// is drawn.
			if (thisBarAlertd.ContainsKey(key) || idx != CurrentBar)
				return;

			if (allowAlerts)
			{
				// The key is recorded even when EnableAlerts is off or no sound or address is set,
				// so turning alerts on later does not repeat this alert point.
				thisBarAlertd[key] = alertInfo;
				if (!string.IsNullOrEmpty(SoundFileName) && EnableAlerts)
				{
                    // Uses the fixed id "OpeningSoundAlert" with a 60-second rearm, playing
                    // SoundFileName.
                    Alert("OpeningSoundAlert", Priority.High, "OpeningAlert",
							SoundFileName,
							60, Brushes.Gainsboro, Brushes.GreenYellow);
				}

				if (!string.IsNullOrEmpty(EmailAlert) && EnableAlerts)
				{
					// The body gives the release time, the news name and the priority "High" or
					// "Low" set in AlertNews.
					SendMail(EmailAlert, "RALRITOR News Alert",
						String.Format("At {0} The following news are coming out:\n\n{1} Priority: {2}\n\nYours truly,\nAlex", alertInfo.StartTime, msg, alertInfo.Priority));
				}
			}
		}

        [Display(ResourceType = typeof(NinjaTrader.Custom.Resource), Name = "Show Alert Diamonds", Description = "Show diamonds on the news lines when alerts occur.", GroupName = "Alerts", Order = 1)]
        [NinjaScriptProperty]
        public bool ShowDiamond
        { get; set; }

        /// <summary>
        /// Played only when non-empty and EnableAlerts is set; Configure turns a relative value
        /// into a path under the user data folder.
        /// </summary>
        [NinjaScriptProperty]
        [Display(Name = "Sound File", Order = 2, GroupName = "Alerts")]
        [PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter = "Any Files (*.*)|*.*")]
        public string SoundFileName
        { get; set; }

        /// <summary>
        /// An empty value disables mail; Alert sends to it only when EnableAlerts is set.
        /// </summary>
        [NinjaScriptProperty]
        [Display(ResourceType = typeof(NinjaTrader.Custom.Resource), Name = "Email Address", GroupName = "Alerts", Order = 3)]
		public string EmailAlert
		{ get; set; }

        /// <summary>
        /// Gates both sound and mail; diamonds depend on ShowDiamond alone.
        /// </summary>
        [NinjaScriptProperty]
        [Display(ResourceType = typeof(NinjaTrader.Custom.Resource), Name = "Enable Alerts", GroupName = "Alerts", Order = 4)]
        public bool EnableAlerts
        { get; set; }

        [NinjaScriptProperty]
        [Display(ResourceType = typeof(NinjaTrader.Custom.Resource), Name = "Show All News", Description = "Show all news lines. Low and High priority", GroupName = "General", Order = 6)]
        public bool ShowAllNews
        { get; set; }

        [NinjaScriptProperty]
        [Display(ResourceType = typeof(NinjaTrader.Custom.Resource), Name = "Remove Passed", Description = "Remove passed news lines from the chart", GroupName = "General", Order = 7)]
        public bool RemovePassedNewsLines
        { get; set; }

        [NinjaScriptProperty]
        [Display(ResourceType = typeof(NinjaTrader.Custom.Resource), Name = "Show News Labels", Description = "Show news labels on chart", GroupName = "General", Order = 8)]
        public bool ShowNewsLabels
        { get; set; }

        /// <summary>
        /// DirectWrite size for the chart labels, separate from message_TextFont.
        /// </summary>
        [NinjaScriptProperty]
        [Display(ResourceType = typeof(NinjaTrader.Custom.Resource), Name = "News FontSize", GroupName = "News Text", Order = 10)]
        public int FontSize
        { get; set; }

        /// <summary>
        /// Used as pixels in OnRender: the line's top is ChartPanel.Y minus this value.
        /// </summary>
        [NinjaScriptProperty]
        [Display(ResourceType = typeof(NinjaTrader.Custom.Resource), Name = "Top Offset", Description = "Top chart offset in price. Specify < 0 to move down.", GroupName = "Offsets", Order = 11)]
        public int TopOffset
        { get; set; }

        /// <summary>
        /// When zero or positive, the line's bottom is this many pixels above the panel height;
        /// when negative, it follows the close of the release's bar shifted by this many ticks.
        /// </summary>
        [NinjaScriptProperty]
        [Display(ResourceType = typeof(NinjaTrader.Custom.Resource), Name = "Bottom Offset", Description = "Bottom chart offset in price. If < 0, then offset is tied to close price", GroupName = "Offsets", Order = 12)]
        public int BottomOffset
        { get; set; }


        /// <summary>
        /// XmlIgnore keeps the brush out of the indicator's XML-serialized settings.
        /// </summary>
        [XmlIgnore]
        [Display(Name = "News Font Color", Description = "Color of news text", Order = 14, GroupName = "News Text")]
        public System.Windows.Media.Brush selectedColor
        { get; set; }

        [XmlIgnore]
        [Display(Name = "News Background Color", Description = "Color of background", Order = 15, GroupName = "News Text")]
        public System.Windows.Media.Brush selectedBgColor { get; set; }

        /// <summary>
        /// Built by AlertNews for each alert point: Tag and both times hold the release time,
        /// Price1 and Price2 the two diamond places, and Priority "High" or "Low" for the e-mail.
        /// </summary>
        internal class LineData
		{
			internal string Tag { get; set; }
			internal DateTime StartTime { get; set; }
			internal DateTime EndTime { get; set; }
			internal double Price1 { get; set; }
			internal double Price2 { get; set; }
			internal System.Windows.Media.SolidColorBrush Color { get; set; }
			internal string Priority { get; set; }
		}

		/// <summary>
		/// Returns false for Index instruments and true otherwise, the same test as the license
		/// callback in the constructor.
		/// </summary>
		private bool hy()
		{
		    if (Instrument.MasterInstrument.InstrumentType == InstrumentType.Index)
		    {
		        return false;
		    }

		    return true;
		}

    }
}
