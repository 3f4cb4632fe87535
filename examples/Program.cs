/*
 * Prints the settings ConfigManager exposes, then exercises its helpers on three command-line
 * arguments: text to encrypt and log, a folder holding web.config, and a new POSNo. A missing
 * argument makes the args indexing throw.
 */
using System;
using System.Text;
using pos.ServerConfig;

namespace pos.ServerConfig.Example
{
	/// <summary>
	/// 示例：像POS程序一样使用 pos.ServerConfig
	/// 参数：要加密的文字 web.config所在目录 新的POSNo
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			Console.WriteLine("IsConfigLoaded: " + ConfigManager.IsConfigLoaded);
			Console.WriteLine("POSNo: " + ConfigManager.POSNo);
			Console.WriteLine("UserCode: " + ConfigManager.UserCode);
			Console.WriteLine("UserName: " + ConfigManager.UserName);
			Console.WriteLine("InstallTime: " + ConfigManager.InstallTime);
			Console.WriteLine("SerialVerify: " + ConfigManager.SerialVerify);
			Console.WriteLine("PromotionLowPrice: " + ConfigManager.PromotionLowPrice);
			Console.WriteLine("MoneyRound: " + ConfigManager.MoneyRound);
			Console.WriteLine("LowLimitPrice: " + ConfigManager.LowLimitPrice);
			Console.WriteLine("ModifyReturnMoney: " + ConfigManager.ModifyReturnMoney);
			Console.WriteLine("Print: " + ConfigManager.Print);
			Console.WriteLine("MsnStore: " + ConfigManager.MsnStore);
			Console.WriteLine("DBtype: " + ConfigManager.DBtype);
			Console.WriteLine("conPort: " + ConfigManager.conPort);
			Console.WriteLine("logSource: " + ConfigManager.logSource);
			Console.WriteLine("logName: " + ConfigManager.logName);
			Console.WriteLine("OffLineInput: " + ConfigManager.OffLineInput);
			// Appending the file name forms the Skus service URL only because WebServerURL ends
			// with a slash, as the tests expect.
			Console.WriteLine("Skus: " + ConfigManager.WebServerURL + WSFileNameHelp.TDefSku);
			Console.WriteLine("conString: " + ConfigManager.conString);
			Console.WriteLine("conTrustConnectionString: " + ConfigManager.conTrustConnectionString);
			Console.WriteLine("conOrlString: " + ConfigManager.conOrlString);
			Console.WriteLine("AppRootPath: " + ConfigManager.AppRootPath);

			string text = args[0];
			string encrypted = ConfigManager.EncryptString(text);
			Console.WriteLine("EncryptString: " + encrypted + " -> " + ConfigManager.DecryptString(encrypted));
			// Eight ASCII characters give the eight bytes DES needs. The same array serves as both
			// key and IV, so decryption must be given both unchanged.
			byte[] key = Encoding.UTF8.GetBytes("posKey01");
			string des = EncryptTool.DesEncryptString(text, key, key);
			Console.WriteLine("DesEncryptString: " + des + " -> " + EncryptTool.DesDecryptString(des, key, key));
			Console.WriteLine("MD5EncryptString: " + EncryptTool.MD5EncryptString(text));
			// The next line prints the log name and source under which this entry appears.
			LogManager.WriteInfo(text);
			Console.WriteLine("WriteInfo: " + ConfigManager.logName + "/" + ConfigManager.logSource);

			// Encrypts the connection settings of the web.config in folder args[1]. The tests show
			// it returns false when that folder has no web.config.
			Console.WriteLine("appSettingsEdit: " + ConfigManager.appSettingsEdit(args[1]));
			// Saves POSNo into this program's own config file, per the tests.
			Console.WriteLine("WriteValue: " + WriteConfig.WriteValue("POSNo", args[2]));
		}
	}
}
