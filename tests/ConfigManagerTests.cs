/*
 * Checks ConfigManager against the test assembly's own config, which must hold POSNo 01,
 * OffLineInput false and encrypted connection settings, and against a throwaway web.config in a
 * temp folder. The expected values fix the contract: WebServerURL ends in a slash, never-encrypted
 * text decrypts to itself, and AppRootPath is the startup folder's parent.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace pos.ServerConfig.Tests
{
	public class ConfigManagerTests
	{
		[Fact]
		public void ReadsTheSettingsOfTheCallersConfig()
		{
			Assert.True(ConfigManager.LoadappSettings());
			Assert.Equal("01", ConfigManager.POSNo);
			Assert.False(ConfigManager.OffLineInput);
		}

		[Fact]
		public void WebServerURLEndsWithSlash()
		{
			Assert.Equal("http://127.0.0.1/PosWebServices/Skus.asmx", ConfigManager.WebServerURL + WSFileNameHelp.TDefSku);
		}

		[Fact]
		public void ConnectionStringsDecryptTheStoredSettings()
		{
			// Expects the decrypted settings joined into one connection string, with the timeout
			// setting as Connect Timeout.
			Assert.Equal("server=127.0.0.1;database=TestDB;uid=tester;password=secret;Connect Timeout=5", ConfigManager.conString);
		}

		[Fact]
		public void EncryptStringRoundTripsAndLeavesPlainTextAlone()
		{
			string encrypted = ConfigManager.EncryptString("收银 POS 01");
			Assert.NotEqual("收银 POS 01", encrypted);
			Assert.Equal("收银 POS 01", ConfigManager.DecryptString(encrypted));
			// A value that was never encrypted comes back as is.
			Assert.Equal("localhost", ConfigManager.DecryptString("localhost"));
		}

		[Fact]
		public void AppSettingsEditEncryptsTheWebConfigsConnectionSettings()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			// The folder is still empty, so without a web.config the edit reports false.
			Assert.False(ConfigManager.appSettingsEdit(folder));

			string[] keys = { "server", "database", "uid", "password", "timeout" };
			string[] values = { "127.0.0.1", "TestDB", "tester", "secret", "5" };
			string webConfig = Path.Combine(folder, "web.config");
			// POSNo sits among the connection keys to show that only those five get encrypted.
			File.WriteAllText(webConfig, "<configuration><appSettings><add key=\"server\" value=\"a\" /><add key=\"database\" value=\"b\" />"
				+ "<add key=\"uid\" value=\"c\" /><add key=\"password\" value=\"d\" /><add key=\"POSNo\" value=\"09\" /><add key=\"timeout\" value=\"e\" /></appSettings></configuration>");
			Assert.True(ConfigManager.appSettingsEdit(folder));

			XmlDocument doc = new XmlDocument();
			doc.Load(webConfig);
			for (int i = 0; i < keys.Length; i++)
				Assert.Equal(ConfigManager.EncryptString(values[i]), doc.SelectSingleNode("/configuration/appSettings/add[@key='" + keys[i] + "']/@value").Value);
			Assert.Equal("09", doc.SelectSingleNode("/configuration/appSettings/add[@key='POSNo']/@value").Value);
			// No backup or temporary file may be left beside web.config.
			Assert.Single(Directory.GetFiles(folder));
			Directory.Delete(folder, true);
		}

		[Fact]
		public void AppRootPathIsTheParentWithoutXmlDatas()
		{
			string startup = System.Windows.Forms.Application.StartupPath;
			Assert.False(Directory.Exists(Path.Combine(startup, "XmlDatas")));
			Assert.Equal(Directory.GetParent(startup).FullName + "\\", ConfigManager.AppRootPath);
		}
	}
}
