// Stand-in for NinjaTrader 8's API, used here to compile the NinjaScript files: plain bodies, since
// NinjaTrader, WPF and Direct2D don't run on this machine.
using System;

namespace NinjaTrader.Gui
{
	public enum DashStyleHelper { Solid, Dash }

	public class Stroke
	{
		public Stroke() { }
		public Stroke(System.Windows.Media.Brush brush, DashStyleHelper dashStyleHelper, float width) { }

		public SharpDX.Direct2D1.Brush BrushDX { get; set; }
		public SharpDX.Direct2D1.StrokeStyle StrokeStyle { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyEditorAttribute : Attribute
	{
		public PropertyEditorAttribute(string editorType) { }

		public string Filter { get; set; }
	}

	public static class BrushExtensions
	{
		public static SharpDX.Direct2D1.Brush ToDxBrush(this System.Windows.Media.Brush brush, SharpDX.Direct2D1.RenderTarget renderTarget) { return null; }
	}
}

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification { Right }

	public class ChartControl
	{
		public int GetXByTime(DateTime time) { return 0; }
	}

	public class ChartScale
	{
		public int GetYByValue(double value) { return 0; }
	}

	public class ChartPanel
	{
		public int W { get; set; }
		public int H { get; set; }
		public int Y { get; set; }
	}
}

namespace NinjaTrader.Gui.Tools
{
	public class SimpleFont
	{
		public SimpleFont(string family, int size) { }
	}
}

namespace NinjaTrader.Gui.SuperDom
{
	/// <summary>Only makes the namespace exist for the using in TrendLevel.cs.</summary>
	public static class NamespaceAnchor
	{
	}
}
