/*
 * Checks that LogManager writes warnings and database errors to the event log named by
 * ConfigManager.logName, reading back the newest entry each time.
 */
using System;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pos.ServerConfig.Tests
{
	public class LogManagerTests
	{
		internal static EventLogEntry LastEntry()
		{
			EventLogEntryCollection entries = new EventLog(ConfigManager.logName).Entries;
			return entries[entries.Count - 1];
		}

		[Fact]
		public void WriteWarningLandsUnderTheConfiguredSource()
		{
			string message = "warning " + Guid.NewGuid();
			LogManager.WriteWarning(message);
			EventLogEntry entry = LastEntry();
			Assert.Equal(message, entry.Message);
			Assert.Equal(EventLogEntryType.Warning, entry.EntryType);
			Assert.Equal("PosTests", entry.Source);
		}

		[Fact]
		public void WritesDatabaseErrors()
		{
			// Port 1 with a one-second timeout makes Open fail fast with a real SqlException.
			SqlException sql = Assert.Throws<SqlException>(() => new SqlConnection("server=127.0.0.1,1;Connect Timeout=1").Open());
			LogManager.WriteSQLError(sql);
			Assert.Equal(EventLogEntryType.Error, LastEntry().EntryType);
			Assert.StartsWith(sql.Message, LastEntry().Message);

			// OracleException has no public constructor, so reflection calls the non-public one
			// taking a number and a message.
			OracleException orc = (OracleException)typeof(OracleException)
				.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(int), typeof(string) }, null)
				.Invoke(new object[] { 12541, "ORA-12541: TNS:no listener" });
			LogManager.WriteORCError(orc);
			Assert.StartsWith("ORA-12541: TNS:no listener", LastEntry().Message);
		}
	}
}
