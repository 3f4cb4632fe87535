/*
 * Checks that WriteConfig.WriteValue updates the running test assembly's config file and leaves
 * that file read-only.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace pos.ServerConfig.Tests
{
	public class WriteConfigTests
	{
		[Fact]
		public void WriteValueSavesTheSettingInTheRunningConfig()
		{
			string configFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pos.ServerConfig.Tests.dll.config");
			try
			{
				Assert.True(WriteConfig.WriteValue("POSNo", "02"));
				XmlDocument doc = new XmlDocument();
				doc.Load(configFile);
				Assert.Equal("02", doc.SelectSingleNode("/configuration/appSettings/add[@key='POSNo']/@value").Value);
				Assert.True(new FileInfo(configFile).IsReadOnly);
			}
			finally
			{
				// Restores POSNo 01, which ConfigManagerTests expects, and clears read-only so the
				// file can be written again.
				WriteConfig.WriteValue("POSNo", "01");
				File.SetAttributes(configFile, FileAttributes.Normal);
			}
		}
	}
}
