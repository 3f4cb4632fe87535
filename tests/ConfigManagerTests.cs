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
			Assert.Equal("server=127.0.0.1;database=TestDB;uid=tester;password=secret;Connect Timeout=5", ConfigManager.conString);
		}

		[Fact]
		public void EncryptStringRoundTripsAndLeavesPlainTextAlone()
		{
			string encrypted = ConfigManager.EncryptString("收银 POS 01");
			Assert.NotEqual("收银 POS 01", encrypted);
			Assert.Equal("收银 POS 01", ConfigManager.DecryptString(encrypted));
			Assert.Equal("localhost", ConfigManager.DecryptString("localhost"));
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
