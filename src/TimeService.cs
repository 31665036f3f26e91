/*
 * Keeps per-key usage limits and timers in PreviewLabs.PlayerPrefs, with every entry stored under
 * a fixed prefix plus the caller's key. There are three kinds of limit. A countdown stores a
 * duration and a start time, and elapsed time is measured against them. A daily allowance resets
 * to its total when the stored day number differs from today's. A lifetime total only ever counts
 * down to zero. Each kind must be registered before its Use, Get or Unregister calls, which log
 * and throw when the entry is missing.
 */
using UnityEngine;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;
using System;
using System.Diagnostics;

public class TimeService : ITimeService
{

	/// <summary>
	/// 这个键是用来记录 从开始计时 到 倒计时otime 的结束 限制时间的 不会刷新 只用来记录本次 结束的 时间
	/// 这个键用来 记录体力的开始计时的 记录
	/// </summary>
	static public string countLastTime = "COUNTLASTTIME_"; 
	/// <summary>
	/// 限制 日 的次数 
	/// </summary>
	static public string dailyLastTime = "DAILYLASTTIME_";

	/// <summary>
	/// Holds the day of month as an int, taken after subtracting the offset hours, so the day rolls
	/// over at the offset hour instead of midnight.
	/// </summary>
	static public string dailyOffSetLastTime = "DAILYOFFSETLASTTIME_";
			/// <summary>
			/// 限制 走到下个 零点时 时间 即为 倒计时的秒数
			/// </summary>
	static public string countDownKey = "COUNTDOWNKEY_"; 
	/// <summary>
	/// 限制 日期的 剩余次数 如果当前日期大于 上次记录的日期 次数回到基准 
	/// </summary>
	static public string dailyAmountKey = "DAILYAMOUNTKEY_";

	/// <summary>
	/// The full daily allowance, written back into the remaining count when a new day is detected.
	/// </summary>
	static public string dailyTotalCount = "DAILYTOTALCOUNT_";

		/// <summary>
		/// A lifetime count that is never reset by a change of day.
		/// </summary>
		static public string totalAmountKey = "TOTALAMOUNTKEY_";

	static public string dailyAmountOffSetKey = "DAILYAMOUNTOFFSETKEY_";

	static public string dailyTotalOffSetCount = "DAILYTOTALOFFSETCOUNT_";

	/// <summary>
	/// Number of hours subtracted from the current time before its day of month is taken.
	/// </summary>
	static public string dailyOffSetTime = "DAILYOFFSETTIME";
	/// <summary>
	/// The start time is written under the invariant culture so GetCountDownAmount and
	/// GetCountDownRemainedDuration can parse it back the same way.
	/// </summary>
	public void RegisterCountDown (string key, int duration)
	{
		PlayerPrefs.SetInt(countDownKey + key,duration,true);
		PlayerPrefs.SetString(countLastTime + key,DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture),true);
	}

	/// <summary>
	/// Starts the allowance full and stamps today as a two-digit day of month, so later checks
	/// compare day numbers only, not full dates.
	/// </summary>
	public void RegisterDailyAmount (string key, int count)
	{
		PlayerPrefs.SetInt(dailyTotalCount + key, count,true);
		PlayerPrefs.SetInt(dailyAmountKey + key, count,true);
		PlayerPrefs.SetString(dailyLastTime + key, DateTime.Now.ToString("dd"),true);
	}

	public void RegisterDailyAmountOffSet (string key, int count, int offSetTime)
	{
		PlayerPrefs.SetInt(dailyTotalOffSetCount + key, count,true);
		PlayerPrefs.SetInt(dailyAmountOffSetKey + key, count,true);
		PlayerPrefs.SetInt(dailyOffSetTime + key, offSetTime,true);
		// With offSetTime 7, a call at 06:30 on the 10th stores 9, because 06:30 minus 7 hours
		// falls on the 9th, and a call at 07:00 stores 10.
		PlayerPrefs.SetInt(dailyOffSetLastTime + key, int.Parse(DateTime.Now.AddHours(-offSetTime).ToString("dd")),true);
	}

	public void UseDailyAmountCount (string key)
	{
		if(!PlayerPrefs.HasKey(dailyAmountKey + key))
		{
			UnityEngine.Debug.LogError("没有这个键");
			throw new Exception();
		}

		int remain = PlayerPrefs.GetInt(dailyAmountKey + key);
		int lastTimeNumber = int.Parse(PlayerPrefs.GetString(dailyLastTime + key));
		int nowTimeNumber = int.Parse(DateTime.Now.ToString("dd"));

		// Same day: spend one use, or only log once the count is at 0, which never goes below zero
		// on this path.
		if(nowTimeNumber == lastTimeNumber)
		{
			if(remain > 0)
			{
				remain -- ;
				PlayerPrefs.SetInt(dailyAmountKey + key, remain,true);
			}
			else
			{
				UnityEngine.Debug.Log("今日次数已经用完");
			}

		}
		else
		{
			// New day: the call counts as the first use of the fresh allowance, so a total of 5
			// leaves 4, and today becomes the stored day.
			int total = PlayerPrefs.GetInt(dailyTotalCount + key);
			total--;
			PlayerPrefs.SetInt(dailyAmountKey + key,total,true);
			//更新时间
			PlayerPrefs.SetString(dailyLastTime + key,DateTime.Now.ToString("dd"),true);
		}
	}

	public void UseDailyAmountCountOffSet (string key)
	{
		if(!PlayerPrefs.HasKey(dailyAmountOffSetKey + key))
		{
			UnityEngine.Debug.LogError("没有这个键");
			throw new Exception();
		}

		int remain = PlayerPrefs.GetInt(dailyAmountOffSetKey + key);
		int lastTimeNumber = PlayerPrefs.GetInt(dailyOffSetLastTime + key);
		// Uses the same shifted clock as RegisterDailyAmountOffSet, so the stored and current day
		// numbers are comparable.
		int nowTimeNumber = int.Parse(DateTime.Now
        .AddHours(-PlayerPrefs.GetInt(dailyOffSetTime + key))// 这里要求提前更新一次 减去 7点 的时间量
        .ToString("dd"));
		
		if(nowTimeNumber == lastTimeNumber)
		{
			if(remain > 0)
			{
				remain -- ;
				PlayerPrefs.SetInt(dailyAmountOffSetKey + key, remain,true);
			}
			else
			{
				UnityEngine.Debug.Log("今日次数已经用完");
			}
		}
		
		else
		{
			int total = PlayerPrefs.GetInt(dailyTotalOffSetCount + key);
			total--;
			PlayerPrefs.SetInt(dailyAmountOffSetKey + key,total,true);
			
			//更新时间
			PlayerPrefs.SetInt(dailyOffSetLastTime + key,nowTimeNumber,true);
		}
	}

	public void RegisterTotalAmount (string key, int count)
	{
		PlayerPrefs.SetInt(totalAmountKey + key,count,true);
	}

	public void UseTotalAmountCount (string key)
	{
		if(!PlayerPrefs.HasKey(totalAmountKey + key))
		{
			UnityEngine.Debug.LogError("没有这个键");
			throw new Exception();
		}

		// Decrements by one per call and stops at 0, after which calls only log.
		int remain = PlayerPrefs.GetInt(totalAmountKey + key);
		if(remain > 0)
		{
			remain -- ;
			PlayerPrefs.SetInt(totalAmountKey + key, remain,true);
		}
		else
		{
			UnityEngine.Debug.Log("次数已经用完");
		}
	}

	public void UnregisterCountDown (string key)
	{
		if(!PlayerPrefs.HasKey(countDownKey + key))
		{
			UnityEngine.Debug.LogError("没有这个键" + "======" + countDownKey + key);
			throw new Exception();
		}

		// Only the duration entry is removed, and the start time stays stored.
		PlayerPrefs.DeleteKey(countDownKey + key);
	}

	public void UnregisterDailyAmount (string key)
	{
		if(!PlayerPrefs.HasKey(dailyAmountKey + key))
		{
			UnityEngine.Debug.LogError("没有这个键");
			throw new Exception();
		}

		// Only the remaining-count entry is removed. The total and last-day entries stay stored.
		PlayerPrefs.DeleteKey(dailyAmountKey + key);
	}

	public void UnregisterTotalAmount (string key)
	{
		if(!PlayerPrefs.HasKey(totalAmountKey + key))
		{
			UnityEngine.Debug.LogError("没有这个键" + "=====" + totalAmountKey + key);
			throw new Exception();
		}
		
		PlayerPrefs.DeleteKey(totalAmountKey + key);
	}

	public void ResetCountDown(string key)    //这个接口用来 让计时 从头开始
	{
        // Restarts the clock from now and keeps the registered duration.
        PlayerPrefs.SetString(countLastTime + key, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture), true);
	}

	// Return the count of action remained
	public int GetCountDownAmount (string key)
	{
		if(!PlayerPrefs.HasKey(countDownKey + key))
		{
			UnityEngine.Debug.LogError("没有这个键" + "====" + countDownKey + key);
			throw new Exception();
		}

		int duration = PlayerPrefs.GetInt(countDownKey + key);
		string lastTime = PlayerPrefs.GetString(countLastTime + key);
		// The start time is written and read back under the invariant culture, so a change of
		// device culture does not change how it parses.
		DateTime t1 = Convert.ToDateTime(lastTime, System.Globalization.CultureInfo.InvariantCulture);
		// Both times become tick spans, and Duration makes the difference absolute, so a start
		// time after now still gives a positive elapsed time.
		TimeSpan a = new TimeSpan(t1.Ticks);
		TimeSpan b = new TimeSpan(DateTime.Now.Ticks);
		TimeSpan c = a.Subtract(b).Duration();
		// The cast applies to TotalSeconds before the integer division, so a duration of 300 and
		// 750 elapsed seconds give 2 completed periods, and a duration of 0 throws
		// DivideByZeroException.
		int i = (int)c.TotalSeconds/duration;
		return i;
	}

	// Return second remained
	public int GetCountDownRemainedDuration (string key)
	{
		if(!PlayerPrefs.HasKey(countDownKey + key))
		{
			UnityEngine.Debug.LogError("没有这个键" + "====" + countDownKey + key);
			throw new Exception();
		}
		
		int duration = PlayerPrefs.GetInt(countDownKey + key);
		string lastTime = PlayerPrefs.GetString(countLastTime + key);
		DateTime t1 = Convert.ToDateTime(lastTime, System.Globalization.CultureInfo.InvariantCulture);
		TimeSpan a = new TimeSpan(t1.Ticks);
		TimeSpan b = new TimeSpan(DateTime.Now.Ticks);
		TimeSpan c = a.Subtract(b).Duration();
		// Return the remained seconds
		int i = duration - (int)c.TotalSeconds;

		return i;
	}

	public int GetDailyAmount (string key)
	{
		if(!PlayerPrefs.HasKey(dailyAmountKey + key))
		{
            throw new Exception();
		}

		int remain = PlayerPrefs.GetInt(dailyAmountKey + key);
		int lastTimeNumber = int.Parse(PlayerPrefs.GetString(dailyLastTime + key));
		int nowTimeNumber = int.Parse(DateTime.Now.ToString("dd"));
		
		// On a new day the remaining count is refilled to the total, but the stored day is left
		// alone, so the next UseDailyAmountCount still takes its new-day branch.
		if(nowTimeNumber == lastTimeNumber)
		{
			return remain;
		}

		PlayerPrefs.SetInt(dailyAmountKey + key, PlayerPrefs.GetInt(dailyTotalCount + key),true);
		return  PlayerPrefs.GetInt(dailyTotalCount + key); // 返回上次保留的值
	}

	public int GetDailyAmountOffSet (string key)
	{
		if(!PlayerPrefs.HasKey(dailyAmountOffSetKey + key))
		{
			UnityEngine.Debug.LogError("没有这个键 " + dailyAmountOffSetKey + key);
            
            throw new Exception();
		}
		
		int remain = PlayerPrefs.GetInt(dailyAmountOffSetKey + key);
		int lastTimeNumber = PlayerPrefs.GetInt(dailyOffSetLastTime + key);
		int nowTimeNumber = int.Parse(DateTime.Now
        .AddHours(-PlayerPrefs.GetInt(dailyOffSetTime + key))// 这里要求提前更新一次 减去 7点 的时间量
        .ToString("dd"));
		
		if(nowTimeNumber == lastTimeNumber)
		{
			return remain;
		}
		
		// Refills from the offset total and returns the value just written. As in GetDailyAmount,
		// the stored day number is not updated here.
		PlayerPrefs.SetInt(dailyAmountOffSetKey + key, PlayerPrefs.GetInt(dailyTotalOffSetCount + key),true);
		return  PlayerPrefs.GetInt(dailyAmountOffSetKey + key); // 返回上次保留的值
	}

	public int GetTotalAmount (string key)
	{
		if(!PlayerPrefs.HasKey(totalAmountKey + key))
		{
			UnityEngine.Debug.LogError("没有这个键");
			throw new Exception();
		}

		int remain = PlayerPrefs.GetInt(totalAmountKey + key);

		return remain;
	}
}
