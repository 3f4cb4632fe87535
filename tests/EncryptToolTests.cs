/*
 * Checks a fixed MD5 result. Also checks that DES decryption with a wrong key both throws and
 * records an error in the configured event log.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace pos.ServerConfig.Tests
{
	public class EncryptToolTests
	{
		[Fact]
		public void MD5OfAbc()
		{
			Assert.Equal("kAFQmDzST7DWlj99KOF/cg==", EncryptTool.MD5EncryptString("abc"));
		}

		[Fact]
		public void DesRoundTripsAndLogsAWrongKey()
		{
			byte[] key = Encoding.UTF8.GetBytes("posKey01");
			string encrypted = EncryptTool.DesEncryptString("收银 POS 01", key, key);
			Assert.Equal("收银 POS 01", EncryptTool.DesDecryptString(encrypted, key, key));

			// Counts entries first, treating a missing log as empty, so exactly one new entry can
			// be asserted.
			int before = EventLog.Exists(ConfigManager.logName) ? new EventLog(ConfigManager.logName).Entries.Count : 0;
			// Only the key differs; the IV stays correct.
			Assert.ThrowsAny<CryptographicException>(() => EncryptTool.DesDecryptString(encrypted, Encoding.UTF8.GetBytes("wrongKey"), key));
			EventLogEntry entry = LogManagerTests.LastEntry();
			Assert.Equal(before + 1, new EventLog(ConfigManager.logName).Entries.Count);
			Assert.Equal(EventLogEntryType.Error, entry.EntryType);
			Assert.Contains("DesDecryptString", entry.Message);
		}
	}
}
