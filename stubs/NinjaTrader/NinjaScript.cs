// Stand-in for NinjaTrader 8's API, used here to compile the NinjaScript files: plain bodies, since
// NinjaTrader, WPF and Direct2D don't run on this machine.
using System;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;

namespace NinjaTrader.NinjaScript
{
	public enum State { SetDefaults, Configure, DataLoaded }

	public enum Calculate { OnBarClose }

	public enum PlotStyle { Hash, Triangle }

	public enum Priority { High }

	[AttributeUsage(AttributeTargets.Property)]
	public class NinjaScriptPropertyAttribute : Attribute
	{
	}

	public class Plot : Stroke
	{
	}

	public interface ISeries<T>
	{
		T this[int barsAgo] { get; }
	}

	public abstract class NinjaScriptBase
	{
		public State State { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Calculate Calculate { get; set; }
		public bool IsOverlay { get; set; }
		public bool DisplayInDataBox { get; set; }
		public bool DrawOnPricePanel { get; set; }
		public bool DrawHorizontalGridLines { get; set; }
		public bool DrawVerticalGridLines { get; set; }
		public bool PaintPriceMarkers { get; set; }
		public ScaleJustification ScaleJustification { get; set; }
		public bool IsSuspendedWhileInactive { get; set; }
		public Bars[] BarsArray { get; set; }
		public Bars Bars { get; set; }
		public Instrument Instrument { get; set; }
		public double TickSize { get; set; }
		public int CurrentBar { get; set; }
		public int BarsInProgress { get; set; }
		public ISeries<DateTime> Time { get; set; }
		public ISeries<double> Close { get; set; }
		public Plot[] Plots { get; set; }
		public ChartPanel ChartPanel { get; set; }
		public SharpDX.Direct2D1.RenderTarget RenderTarget { get; set; }

		protected virtual void OnStateChange() { }
		protected virtual void OnBarUpdate() { }
		protected virtual void OnRender(ChartControl chartControl, ChartScale chartScale) { }

		protected void AddPlot(Stroke stroke, PlotStyle plotStyle, string name) { }
		protected void AddDataSeries(string instrumentName, BarsPeriod barsPeriod) { }
		public void Print(object value) { }
		public void RemoveDrawObject(string tag) { }
		public void SendMail(string to, string subject, string text) { }
		public void Alert(string id, Priority priority, string message, string soundLocation, int rearmSeconds, Brush backBrush, Brush foreBrush) { }

		/// <summary>
		/// Stand-in for the licence server: it refuses every machine and instrument.
		/// </summary>
		protected void VendorLicense(string vendor, string product, string url, string email, Func<bool> customVerification)
		{
			// Here every call throws, so any indicator that calls VendorLicense stops at that
			// call; NinjaTrader's own VendorLicense checks the licence with its server and lets
			// licensed users through.
			throw new UnauthorizedAccessException(product + ": no licence (stand-in of the licence server)");
		}
	}
}

namespace NinjaTrader.NinjaScript.Indicators
{
	public abstract class Indicator : NinjaScriptBase
	{
	}
}

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public class PriceLevel
	{
	}

	/// <summary>
	/// These methods only take their arguments and draw nothing; NinjaTrader's Draw methods put the
	/// object on the chart and return it.
	/// </summary>
	public static class Draw
	{
		public static void Line(NinjaScriptBase owner, string tag, bool isAutoScale, int startBarsAgo, double startY, int endBarsAgo, double endY, Brush brush, DashStyleHelper dashStyle, int width) { }
		public static void Text(NinjaScriptBase owner, string tag, string text, int barsAgo, double y, Brush textBrush) { }
		public static void Diamond(NinjaScriptBase owner, string tag, bool isAutoScale, DateTime time, double y, Brush brush) { }
	}
}
