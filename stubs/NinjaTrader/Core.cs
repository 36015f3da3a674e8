// Stand-in for NinjaTrader 8's API, used here to compile the NinjaScript files: plain bodies, since
// NinjaTrader and Direct2D don't run on this machine.
namespace NinjaTrader.Core
{
	public static class Globals
	{
		public static string UserDataDir { get; set; }
		public static SharpDX.DirectWrite.Factory DirectWriteFactory { get; set; }
	}
}

namespace NinjaTrader.Core.FloatingPoint
{
	/// <summary>Only makes the namespace exist for the using in TrendLevel.cs.</summary>
	public static class NamespaceAnchor
	{
	}
}

namespace NinjaTrader.Custom
{
	/// <summary>The resource type named in the Display attributes.</summary>
	public class Resource
	{
	}
}
