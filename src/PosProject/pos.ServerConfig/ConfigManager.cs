/*
 * Reads the application's appSettings into a static collection and exposes each entry as a static
 * property, decrypting the database connection values as they are read. The static constructor
 * loads the settings and then rewrites the connection keys in a web.config under a fixed
 * directory, so the first access to any member of the class runs both steps. Connection strings
 * are built from the decrypted properties, and the SQL Server form passes them through a second,
 * byte-offset decoder as well. A DES helper pair serves both the property getters and the
 * web.config rewrite, and each helper returns its input unchanged when it fails.
 */
using System; 
using System.Data; 
using System.Configuration; 
using System.Collections.Specialized;
using System.Text;
using System.Security.Cryptography;

namespace pos.ServerConfig
{
	/// <summary>
	/// ConfigManager 的摘要说明。
	/// 读取Web.Config的配置参数
	/// </summary>
	public class ConfigManager
	{   
        #region 构造函数及属性
        /// <summary>
        /// All other members are static, so an instance holds no state.
        /// </summary>
        public ConfigManager()
		{}

        /// <summary>
        /// 
        /// 读取系统文件系统目录 (当前目录或其上一级包含XmlDatas的文件夹)

        /// </summary>
        public static string AppRootPath
        {
            get
            {

                // Starts from the directory of the running executable; the trailing-separator
                // check decides how XmlDatas is joined, so the probe path never has a doubled or
                // missing backslash.
                string rootPath = System.Windows.Forms.Application.StartupPath;
                string pathAdd = string.Empty;

                if (rootPath.EndsWith("\\"))
                {
                    pathAdd = "XmlDatas\\";
                }

                else
                {
                    pathAdd = "\\XmlDatas\\";
                }

                // If XmlDatas is not under the startup directory, the parent is used without
                // checking that the parent contains XmlDatas. Example: startup C:\pos\bin with no
                // C:\pos\bin\XmlDatas\ yields C:\pos\.
                if (!System.IO.Directory.Exists(rootPath + pathAdd))
                {
                    rootPath = System.IO.Directory.GetParent(rootPath).FullName;
                }
                // The returned root always ends in a backslash, so callers can append a relative
                // name directly.
                if (!rootPath.EndsWith("\\")) rootPath += "\\";
                
                return rootPath;
            }
        }
        #region key名     
        /// <summary>
        /// Key names looked up in appSettings; the getters below index m_Settings with these, so a
        /// key renamed here must also be renamed in the config file.
        /// </summary>
        public const string m_server = "server";
        public const string m_database = "database";
        public const string m_userid = "uid";
        public const string m_password = "password";
        public const string m_timeout = "timeout";
        public const string m_port = "port";
        public const string m_dbChoose = "DataBaseType";

        public const string m_source = "source";
        public const string m_logname = "logname";
        public const string m_clientsource = "clientsource";
        public const string m_clientlogname = "clientlogname";

        public const string m_SerialVerify = "SerialVerify";
        public const string m_WebServiceURL = "WebServiceURL";
        public const string m_OffLineInput = "OffLineInput";

        public const string m_UserCode = "UserCode";
        public const string m_UserName = "UserName";
        public const string m_InstallTime = "InstallTime";

        public const string m_LowLimitPrice = "LowLimitPrice";
        public const string m_PromotionLowPrice = "PromotionLowPrice";
        public const string m_ModifyReturnMoney = "ModifyReturnMoney";
        public const string m_POSNo = "POSNo";
        public const string m_MoneyRound = "MoneyRound";

        public const string m_Print = "Print";
        public const string m_msnstore = "msnstore";
        #endregion
        #region 载入Setting信息
        /// <summary>
        /// Holds the loaded appSettings; it is null until LoadappSettings runs, and every getter
        /// below reads it without a null check.
        /// </summary>
        private static NameValueCollection m_Settings = null;

		/// <summary>
		/// Settings must load first because appSettingsEdit reads the connection properties, which
		/// index m_Settings. The result of the edit is discarded, so a missing or unwritable
		/// web.config goes unnoticed here.
		/// </summary>
		static ConfigManager()
		{
		    LoadappSettings();
            appSettingsEdit("C:\\Inetpub\\wwwroot\\PosWebServices");
		}
        #region AppSettings
        public static bool LoadappSettings()
        {
            // Rebinding replaces the cached collection; callers can call this again and check the
            // returned IsConfigLoaded.
            m_Settings = ConfigurationSettings.AppSettings;
            return IsConfigLoaded;
        }

        public static bool IsConfigLoaded
        {
            get
            {
                // 如果载入配置失败返回
                if (m_Settings == null)
                {
                    return false;
                }
                // An empty section counts as not loaded, the same as a null one.
                if (m_Settings.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }
        
        /// <summary>
        /// Each connection getter passes the raw value through DecryptString, and a value that is
        /// not valid Base64 or fails to decrypt comes back unchanged, so plain-text entries also
        /// work. A missing key makes the indexer return null, and ToString then throws
        /// NullReferenceException.
        /// </summary>
        public static string conServer
        {
            get
            { return DecryptString(m_Settings[m_server].ToString()); }
        }
        public static string conDatabase
        {
            get
            { return DecryptString(m_Settings[m_database].ToString()); }
        }
        public static string conUserId
        {
            get
            { return DecryptString(m_Settings[m_userid].ToString()); }
        }
        public static string conPassword
        {
            get
            { return DecryptString(m_Settings[m_password].ToString()); }
        }
        public static string conTimeOut
        {
            get
            { return DecryptString(m_Settings[m_timeout].ToString()); }
        }
        public static string conPort
        {
            // Port is returned as stored, without DecryptString.
            get
            { return m_Settings[m_port].ToString(); }
        }
        public static string conString
        {
            get
            {
                // Each part except the timeout is decoded twice: first by DecryptString inside the
                // property, then by the offset decoder Decrypt, which leaves values whose first
                // byte is below 125 untouched. The timeout gets only the first step.
                return "server=" + Decrypt(pos.ServerConfig.ConfigManager.conServer) + ";database=" + Decrypt(pos.ServerConfig.ConfigManager.conDatabase) + ";uid=" + Decrypt(pos.ServerConfig.ConfigManager.conUserId) + ";password=" + Decrypt(pos.ServerConfig.ConfigManager.conPassword) + ";Connect Timeout=" + conTimeOut;
            }
        }
        public static string conTrustConnectionString
        {
            get
            {
                // Uses Windows authentication, so only server and database are needed, and they
                // skip the Decrypt step.
                return "server=" + conServer + ";database=" + conDatabase + ";Trusted_Connection=true";
            }
        }
        public static string conOrlString
        {
            get
            {
                // Builds an Oracle descriptor with the port fixed at 1521 rather than taken from
                // conPort; only the password goes through Decrypt.
                return "SERVER=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST=" + conServer + ")(PORT=1521))(CONNECT_DATA=(SERVICE_NAME=" + conDatabase + ")));uid=" + conUserId + ";pwd=" + Decrypt(conPassword);
            }
        }
        public static string logSource
        {
            get
            {
                // Read by the LogManager static constructor to name the event source.
                return m_Settings[m_source].ToString();
            }
        }
        public static string logName
        {
            get
            {
                return m_Settings[m_logname].ToString();
            }
        }
        public static string DBtype
        {
            get
            {
                return m_Settings[m_dbChoose].ToString();
            }
        }
       


        /// <summary>
        ///  库存数量的验证控制
        /// </summary>
        public static string SerialVerify
        {
            get
            {
                // Like the other plain getters, this returns the stored text as it is; parsing it
                // and giving it meaning are left to callers.
                return m_Settings[m_SerialVerify].ToString();
            }
        }
        /// <summary>
        /// 用户的Code
        /// </summary>
        public static string UserCode
        {
            get
            {
                return m_Settings[m_UserCode].ToString();
            }
        }
        /// <summary>
        /// 用户的名称
        /// </summary>
        public static string UserName
        {
            get
            {
                return m_Settings[m_UserName].ToString();
            }
        }

        /// <summary>
        /// 安装时间
        /// </summary>
        public static string InstallTime
        {
            get
            {
                return m_Settings[m_InstallTime].ToString();
            }
        }
        /// <summary>
        /// POS机编号
        /// </summary>
        public static string POSNo
        {
            get
            {
                return m_Settings[m_POSNo].ToString();
            }
        }
        /// <summary>
        /// WebService的URL
        /// </summary>
        public static string WebServerURL
        {
            get
            {
                string temp = m_Settings[m_WebServiceURL].ToString();
                // A trailing slash is added when it is missing, so values with and without it give
                // the same base, and a service file name can be appended.
                if (!temp.EndsWith("/")) temp += "/";
                return temp;
            }
        }
        
        /// <summary>
        /// 现价销售价与促销价的最大比例
        /// </summary>
        public static string PromotionLowPrice
        {
            get
            {
                return m_Settings[m_PromotionLowPrice].ToString();
            }
        }
        /// <summary>
        /// 是否进行四舍五入
        /// </summary>
        public static string MoneyRound
        {
            get
            {
                return m_Settings[m_MoneyRound].ToString();
            }
        }
        /// <summary>
        /// 允许离线录入吗？
        /// </summary>
        public static bool OffLineInput
        {
            get
            {
                // bool.Parse accepts only true or false, ignoring case and surrounding white
                // space; any other text throws FormatException.
                return bool.Parse( m_Settings[m_OffLineInput].ToString());
            }
        }
        /// <summary>
        /// 两个底线
        /// </summary>
        public static string LowLimitPrice
        {
            get
            {
                return m_Settings[m_LowLimitPrice].ToString();
            }
        }
        /// <summary>
        /// 修改返回价格
        /// </summary>
        public static string ModifyReturnMoney
        {
            get
            {
                return m_Settings[m_ModifyReturnMoney].ToString();
            }
        }
        /// <summary>
        /// 打印方式
        /// </summary>
        public static string Print
        {
            get
            {
                return m_Settings[m_Print].ToString();
            }
        }

        public static string MsnStore
        {
            get
            {
                return m_Settings[m_msnstore].ToString();
            }
        }
          #endregion

        #endregion
         #region 加解密方法
        //定义密钥
        private static Byte[] Keys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
        //定义密钥字符串
        static string keyString = "CHANGEME";

        //加密
        public static string EncryptString(string encryptString)
        {
            try
            {
                // DES takes an 8-byte key, so only the first 8 characters of the key string are
                // encoded; the fixed byte array serves as the IV in both directions.
                byte[] bykey = Encoding.UTF8.GetBytes(keyString.Substring(0, 8));
                byte[] byiv = Keys;
                byte[] encryptbyte = Encoding.UTF8.GetBytes(encryptString);

                DESCryptoServiceProvider descsp = new DESCryptoServiceProvider();

                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                CryptoStream cs = new CryptoStream(ms, descsp.CreateEncryptor(bykey, byiv), CryptoStreamMode.Write);
                cs.Write(encryptbyte, 0, encryptbyte.Length);
                // FlushFinalBlock writes the padded last block; without it the output would lack
                // its final bytes and could not be decrypted.
                cs.FlushFinalBlock();

                // Base64 keeps the ciphertext storable as an XML attribute value.
                return Convert.ToBase64String(ms.ToArray());
            }
            catch
            {
                // On any failure the input is returned as it is, so a caller cannot tell plaintext
                // output from ciphertext.
                return encryptString;
            }
        }

        //解密
        public static string DecryptString(string decryptString)
        {
            try
            {
                byte[] bykey = System.Text.Encoding.UTF8.GetBytes(keyString);
                byte[] byiv = Keys;
                // Input that is not Base64 throws here and falls to the catch, which is how
                // plain-text settings pass through unchanged.
                byte[] decryptbyte = Convert.FromBase64String(decryptString);

                DESCryptoServiceProvider descsp = new DESCryptoServiceProvider();

                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                CryptoStream cs = new CryptoStream(ms, descsp.CreateDecryptor(bykey, byiv), CryptoStreamMode.Write);
                cs.Write(decryptbyte, 0, decryptbyte.Length);
                cs.FlushFinalBlock();
                // The bytes are read back as UTF-8, the same encoding EncryptString applies before
                // encrypting.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch
            {
                return decryptString;
            }
        }

        //密码的解码过程
        private static string Decrypt(string pwd)
        {
            // Empty input is returned at once; otherwise arrByte[0] below would throw.
            if (pwd == "") return pwd;
            // Encoding.Default is the system code page on .NET Framework, so the bytes depend on
            // the machine's locale settings.
            Encoding encoding = Encoding.Default;
            byte[] arrByte = encoding.GetBytes(pwd);
            string dcryptpwd = string.Empty;
            int charCode = 0;

            int offset = 125;
            // A first byte below 125 marks the value as not encoded, and it is returned unchanged;
            // otherwise the first character is that byte minus 125.
            if (arrByte[0] < offset) return pwd;
            charCode = arrByte[0] - offset;
            dcryptpwd = dcryptpwd + (char)charCode;
            // Reads exactly bytes 1 through 48, so an encoded value must be at least 49 bytes
            // long, and a shorter one throws IndexOutOfRangeException. Trailing padding is removed
            // by the Trim afterwards.
            for (int i = 1; i < 49; i++)
            {
                // Simplifies to arrByte[i] - 124 + i. Example: with i = 3 and byte 200, the result
                // is 200 - 129 + 8 = 79.
                charCode = arrByte[i] - (offset + i + 1) + (i + 1) * 2;
                dcryptpwd = dcryptpwd + (char)charCode;
            }

            dcryptpwd = dcryptpwd.Trim();
            return dcryptpwd;
        }



        /// <summary>
        /// 这是根据当前系统自根性能设定的设定值的扩展
        /// </summary>
        public static bool appSettingsEdit(string WebConfigDirectory)
        {
            try
            {
                // The file is always named web.config under the given directory.
                string filePath = WebConfigDirectory + "\\web.config";
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                doc.Load(filePath);
                // Each add element under appSettings is visited, and one whose key is not among
                // the five connection keys is left as it was.
                System.Xml.XmlNodeList nodes = doc.SelectNodes("/configuration/appSettings/add");

                foreach (System.Xml.XmlNode n in nodes)
                {


                    // An add element without a key or value attribute makes this throw, which ends
                    // the whole edit and returns false without saving.
                    if (n.Attributes["key"].Value == m_server)
                    {
                        // The value written is this application's own setting, decrypted by the
                        // property and re-encrypted, so the web.config ends up holding these
                        // connection values in DES form whatever it held before.
                        n.Attributes["value"].Value = EncryptString(pos.ServerConfig.ConfigManager.conServer);
                        continue;
                    }
                    if (n.Attributes["key"].Value == m_database)
                    {
                        n.Attributes["value"].Value = EncryptString(pos.ServerConfig.ConfigManager.conDatabase);
                        continue;
                    }
                    if (n.Attributes["key"].Value == m_userid)
                    {
                        n.Attributes["value"].Value = EncryptString(pos.ServerConfig.ConfigManager.conUserId);
                        continue;
                    }
                    if (n.Attributes["key"].Value == m_password)
                    {
                        n.Attributes["value"].Value = EncryptString(pos.ServerConfig.ConfigManager.conPassword);
                        continue;
                    }
                    if (n.Attributes["key"].Value == m_timeout)
                    {
                        n.Attributes["value"].Value = EncryptString(pos.ServerConfig.ConfigManager.conTimeOut);
                        continue;
                    }

                }
                // The file is saved only after all nodes are processed, so any exception before
                // this point leaves it untouched.
                doc.Save(filePath);
                return true;
            }
            catch
            {
                return false;
            }

        }
        #endregion
        #endregion


	}
}
