/*
 * Loads the running application's configuration file into a static XML document when the type is
 * first used, and lets callers overwrite one appSettings value and save it back. The node list is
 * taken from that same document, so editing a node changes what Save writes.
 */
using System;
using System.Security.Cryptography;
using System.Xml;
using System.IO;
using pos.ServerConfig;

namespace pos.ServerConfig
{
    public class WriteConfig
    {
        private static XmlDocument configDoc;
        private static XmlNodeList configNodes;
        /// <summary>
        /// 应用程序配置文件所在的服务器路径名（末尾要加上"\"）
        /// </summary>
        static string configPath;
        /// <summary>
        /// 所要读写的应用程序配置文件名
        /// </summary>
        static string configFileName;

        #region 构造函数，加载XML文件
        //构造函数，加载XML文件
        static WriteConfig()
        {
            configDoc = new XmlDocument();
            configPath = Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            // Stripping the extension and appending .config turns app.exe.config back into the
            // same path, so the document loaded is the current configuration file.
            configFileName = Path.ChangeExtension(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, null);

            if (!configPath.EndsWith("\\"))
                configPath += "\\";
            configFileName += ".config";
            configDoc.Load(configFileName);
            configNodes = configDoc.SelectNodes("/configuration/appSettings/add");
        }
        #endregion
        //用sKey指定的关键字，设置新的值sValue,并保存到文件中
        #region 保存文件
        /// <summary>
        /// 在appSettings中查找key为skey的项，设置其value并保存文件
        /// </summary>
        public static bool WriteValue(string skey, string svalue)
        {
            // Only the first add element whose key matches is changed; with no match the file is
            // still saved unchanged, and true is returned either way.
            foreach (XmlNode n in configNodes)
            {
                if (n.Attributes["key"].Value == skey)
                {
                    n.Attributes["value"].Value = svalue;
                    break;
                }
            }
            // Attributes are cleared before saving, and the file is then left read-only whatever
            // its previous attributes were; an exception from Save propagates and leaves the file
            // writable.
            FileInfo info = new FileInfo(configFileName);
            //去掉主文件只读属性
            info.Attributes = FileAttributes.Normal;
            configDoc.Save(configFileName);
            //加回只读属性
            info.Attributes = FileAttributes.ReadOnly;
            return true;
        }
        #endregion
    }
}
