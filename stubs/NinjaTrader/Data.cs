// Stand-in for NinjaTrader 8's API, used here to compile the NinjaScript files: plain bodies, since
// NinjaTrader doesn't run on this machine.
using System;
using NinjaTrader.Cbi;

namespace NinjaTrader.Data
{
	public class BarsPeriod
	{
	}

	public class Bars
	{
		public Instrument Instrument { get; set; }
		public BarsPeriod BarsPeriod { get; set; }
		public int Count { get; set; }
		public bool IsFirstBarOfSession { get; set; }

		public DateTime GetTime(int index) { return default(DateTime); }
		/// <summary>
		/// This stub returns 0 for every index, unlike NinjaTrader, which returns the close price
		/// of the bar at that index.
		/// </summary>
		public double GetClose(int index) { return 0; }
		public int GetBar(DateTime time) { return 0; }
	}

	public class SessionIterator
	{
		public SessionIterator(Bars bars) { }

		public DateTime ActualSessionBegin { get; set; }
		public DateTime ActualSessionEnd { get; set; }

		public bool GetNextSession(DateTime time, bool includesEndTimeStamp) { return false; }
	}
}

namespace NinjaTrader.Cbi
{
	public enum InstrumentType { Future, Index }

	public class MasterInstrument
	{
		public InstrumentType InstrumentType { get; set; }
	}

	public class Instrument
	{
		public string FullName { get; set; }
		public MasterInstrument MasterInstrument { get; set; }
	}
}
