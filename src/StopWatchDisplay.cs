/*
 * A minutes-and-seconds stopwatch shown in a SpriteText, driven by a one-second repeating OITimer
 * that the owner advances by calling OIUpdate every frame. Ticks only ever add to
 * currentTimeSeconds. For COUNT_DOWN it holds elapsed seconds, and the display shows
 * startTimeSeconds minus that. Setup configures and draws without running, Start and StopTimer
 * unpause and pause, and Reset rewinds.
 */
using System.Text;

public class StopWatchDisplay
{
	public enum WATCH_TYPE
	{
		COUNT_UP,
		COUNT_DOWN
	}

	public delegate void FinishedDelegate();

	protected SpriteText display;

	protected OITimer timer;

	private StopWatchDisplay.WATCH_TYPE watchType;

	protected uint endTimeSeconds;

	protected uint startTimeSeconds;

	protected uint amountTimeSeconds;

	protected uint currentTimeSeconds;

	private StringBuilder displaySB;

	private StopWatchDisplay.FinishedDelegate FinishedFunction;

	private bool active;

	private bool countForever;

	private const string formatString = "{0:00} {1:00}";

	private const string formatStringColon = "{0:00}:{1:00}";

	public StopWatchDisplay()
	{
		this.timer = new OITimer();
		this.displaySB = new StringBuilder();
	}

	public void OIUpdate()
	{
		this.timer.OIUpdate();
	}

	public void Setup(SpriteText display, StopWatchDisplay.WATCH_TYPE type, float value1Minutes, float value2Minutes, StopWatchDisplay.FinishedDelegate FinishedFunction)
	{
		this.display = display;
		this.watchType = type;
		this.startTimeSeconds = (uint)(value1Minutes * 60f);
		this.endTimeSeconds = (uint)(value2Minutes * 60f);
		if (type == StopWatchDisplay.WATCH_TYPE.COUNT_UP)
		{
			this.currentTimeSeconds = this.startTimeSeconds;
			// currentTimeSeconds runs from the start to the end here, so the end is what it is
			// checked against.
			this.amountTimeSeconds = this.endTimeSeconds;
		}
		else
		{
			this.currentTimeSeconds = 0u;
			// For example, counting down from 5 to 1 minutes gives start 300 and end 60, so it
			// finishes after 240 ticks while the display runs from 05:00 to 01:00.
			this.amountTimeSeconds = this.startTimeSeconds - this.endTimeSeconds;
		}
		// A negative end value means the count never finishes.
		this.countForever = (value2Minutes < 0f);
		this.FinishedFunction = FinishedFunction;
		this.timer.Setup(1f, false, -1, new OITimer.TimerRepeatDelegate(this.SecondTickCallback), null);
		this.active = false;
		this.UpdateDisplay();
	}

	public void Setup(UnityEngine.GameObject containerGO, StopWatchDisplay.WATCH_TYPE type, float value1Minutes, float value2Minutes, StopWatchDisplay.FinishedDelegate finishedFunction)
	{
		this.Setup(containerGO.GetComponentInChildren<SpriteText>(), type, value1Minutes, value2Minutes, finishedFunction);
	}

	public void Start()
	{
		this.active = true;
		this.timer.SetPause(false);
	}

	public void StopTimer()
	{
		this.active = false;
		this.timer.SetPause(true);
	}

	public bool IsActive()
	{
		return this.active;
	}

	public void Reset(bool pause)
	{
		// Only the current time is rewound. The start, end and finish callback from Setup are
		// kept.
		this.timer.Reset(pause);
		this.currentTimeSeconds = (this.watchType == StopWatchDisplay.WATCH_TYPE.COUNT_UP) ? this.startTimeSeconds : 0u;
		this.active = !pause;
		this.UpdateDisplay();
	}

	public uint GetCurrentTimeSeconds()
	{
		return this.currentTimeSeconds;
	}

	private void UpdateDisplay(uint secondsTotal)
	{
		this.displaySB.Length = 0;
		uint minutes = secondsTotal / 60u;
		uint hours = secondsTotal / 3600u;
		uint days = secondsTotal / 86400u;
		minutes %= 60u;
		hours %= 24u;
		// Under an hour the display shows mm:ss. Longer times show hours and minutes, with a colon
		// on even seconds and a space on odd ones, so 3725 s shows "01 02". Days are not shown,
		// because hours wrap at 24.
		if (hours == 0u && days == 0u)
		{
			this.displaySB.AppendFormat(formatStringColon, minutes, secondsTotal % 60u);
		}
		else if ((secondsTotal & 1u) == 0u)
		{
			this.displaySB.AppendFormat(formatStringColon, hours, minutes);
		}
		else
		{
			this.displaySB.AppendFormat(formatString, hours, minutes);
		}
		this.display.Text = this.displaySB.ToString();
	}

	private void UpdateDisplay()
	{
		if (this.watchType == StopWatchDisplay.WATCH_TYPE.COUNT_UP)
		{
			this.UpdateDisplay(this.currentTimeSeconds);
		}
		else
		{
			this.UpdateDisplay(this.startTimeSeconds - this.currentTimeSeconds);
		}
	}

	protected void SecondTickCallback(int count)
	{
		this.currentTimeSeconds += 1u;
		// The end is tested by equality, so the pause happens on the exact tick that reaches
		// amountTimeSeconds.
		if (this.currentTimeSeconds == this.amountTimeSeconds && !this.countForever)
		{
			if (this.FinishedFunction != null)
			{
				this.FinishedFunction();
			}
			this.timer.SetPause(true);
		}
		this.UpdateDisplay();
	}

	/// <summary>
	/// For COUNT_UP this is the end minus the current time, and for COUNT_DOWN the seconds still to
	/// count.
	/// </summary>
	public uint SecondsLeft()
	{
		return this.amountTimeSeconds - this.currentTimeSeconds;
	}

	public bool TimeStillLeft()
	{
		return this.amountTimeSeconds - this.currentTimeSeconds != 0u;
	}
}
