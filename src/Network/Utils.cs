using System;
using System.Globalization;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// Conversions the network code and the master data need: unix time (seconds since
	/// 1970-01-01 UTC, the server's time unit) to and from DateTime, the MySQL datetime text of
	/// the master data ("yyyy-MM-dd HH:mm:ss"), and the HTTP status of a finished WWW.
	/// </summary>
	public class Utils
	{
		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private const string MysqlDateTimeFormat = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// DateTime to unix time. A DateTime of unspecified kind is taken as local time, like the
		/// dates the game builds from a local date and an opening hour.
		/// </summary>
		public static long DateTime2UnixTime(DateTime dateTime)
		{
			DateTime utc = (dateTime.Kind == DateTimeKind.Utc) ? dateTime : dateTime.ToUniversalTime();
			return (long)Math.Floor((utc - UnixEpoch).TotalSeconds);
		}

		/// <summary>
		/// Unix time to DateTime: local time (the default, which the game shows and compares with
		/// Controller.CurrentTime), or UTC when isLocalTime is false.
		/// </summary>
		public static DateTime UnixTime2DateTime(long unixTime, bool isLocalTime = true)
		{
			DateTime utc = UnixEpoch.AddSeconds(unixTime);
			return isLocalTime ? utc.ToLocalTime() : utc;
		}

		/// <summary>
		/// MySQL datetime text (local time) to DateTime; empty or unreadable text gives the unix
		/// epoch in local time, the same instant as unix time 0.
		/// </summary>
		public static DateTime MysqlDateTime2DateTime(string mysqlDateTime)
		{
			DateTime dateTime;
			if (!string.IsNullOrEmpty(mysqlDateTime))
			{
				string text = mysqlDateTime.Trim();
				if (DateTime.TryParseExact(text, MysqlDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dateTime)
					|| DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dateTime))
				{
					return DateTime.SpecifyKind(dateTime, DateTimeKind.Local);
				}
			}
			return UnixEpoch.ToLocalTime();
		}

		/// <summary>
		/// MySQL datetime text to unix time; empty or unreadable text gives 0.
		/// </summary>
		public static long MysqlDateTime2UnixTime(string mysqlDateTime)
		{
			return DateTime2UnixTime(MysqlDateTime2DateTime(mysqlDateTime));
		}

		/// <summary>
		/// The HTTP status of a finished request. WWW reports a failed status in its error text,
		/// which starts with the status number ("404 Not Found"); no error means 200. An error
		/// without a known status number (no connection, timeout) gives Unknown.
		/// </summary>
		public static HttpStatusCode GetHttpStatusCode(WWW www)
		{
			if (www == null)
			{
				return HttpStatusCode.Unknown;
			}
			string error = www.error;
			if (string.IsNullOrEmpty(error))
			{
				return HttpStatusCode.Ok;
			}
			int end = 0;
			while (end < error.Length && char.IsDigit(error[end]))
			{
				end++;
			}
			int code;
			if (end > 0 && int.TryParse(error.Substring(0, end), out code)
				&& Enum.IsDefined(typeof(HttpStatusCode), code))
			{
				return (HttpStatusCode)code;
			}
			return HttpStatusCode.Unknown;
		}
	}
}
