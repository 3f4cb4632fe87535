/*
 * Static helpers that hash or DES-transform strings with a caller-supplied key and IV, producing
 * and reading Base64 text. Encryption and decryption follow the same stream pattern. A failed
 * transform is reported through LogManager instead of being thrown, and the method then returns
 * whatever bytes reached the output stream.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace pos.ServerConfig
{
    /// <summary>
    /// EncryptTool 的摘要说明。
    /// </summary>
    public class EncryptTool
    {
        public EncryptTool()
        {
        }
        static EncryptTool()
        {
        }
        public static string MD5EncryptString(String inString)
        {
            MD5CryptoServiceProvider MD5enc = new MD5CryptoServiceProvider();
            // The UTF-8 bytes are hashed, and the 16-byte MD5 digest is returned as 24 Base64
            // characters.
            byte[] md5Hash = Encoding.UTF8.GetBytes(inString);
            md5Hash = MD5enc.ComputeHash(md5Hash);
            MD5enc.Clear();
            return Convert.ToBase64String(md5Hash);
        }

        public static string DesEncryptString(string inString, byte[] inkey, byte[] iniv)
        {
            DESCryptoServiceProvider transforms = new DESCryptoServiceProvider();			//创建DES加密服务

            

            // Setting a DES key that is not 8 bytes long throws CryptographicException before any
            // stream is created; the IV must also be 8 bytes.
            transforms.Key =  inkey;							//设置key，iv由参数传入
                                                                
            transforms.IV = iniv;
            ICryptoTransform ct = transforms.CreateEncryptor(transforms.Key, transforms.IV);	//使用Key和iv对其进行加密
            byte[] inbyte = Encoding.UTF8.GetBytes(inString);		//进行utf8编码
            MemoryStream ms = new MemoryStream();							//初始化流并加密获取密文密钥
            CryptoStream encstream = new CryptoStream(ms, ct, CryptoStreamMode.Write);			//使用设置过的加密规则算法
            try
            {
                encstream.Write(inbyte, 0, inbyte.Length);   //执行加密操作
                encstream.FlushFinalBlock();
                
            }
            catch (Exception e)
            {
                LogManager.WriteError(e);
            }
            finally
            {
                // Closing the CryptoStream also closes the MemoryStream, but ToArray still works
                // on a closed MemoryStream, so the result can be read after the finally block.
                encstream.Close();
                ct.Dispose();
            }
            return  Convert.ToBase64String(ms.ToArray());
        }

        public static string DesDecryptString(string inString, byte[] inkey, byte[] iniv)
        {
            DESCryptoServiceProvider transforms = new DESCryptoServiceProvider();			//创建DES加密服务
            transforms.Key =  inkey;							//设置key，iv由参数传入
            transforms.IV = iniv;
            ICryptoTransform ct = transforms.CreateDecryptor(transforms.Key, transforms.IV);	//使用Key和iv对其进行解密
            // Base64 decoding sits outside the try, so malformed input throws to the caller
            // instead of being logged.
            byte[] inbyte = Convert.FromBase64String(inString);		//进行base64解码
            MemoryStream ms = new MemoryStream();						//初始化流并解密获取密码
            CryptoStream encstream = new CryptoStream(ms, ct, CryptoStreamMode.Write);			//使用设置过的解密规则算法
            try
            {
                encstream.Write(inbyte, 0, inbyte.Length);	//执行解密操作
                encstream.FlushFinalBlock();
            }
            catch (Exception e)
            {
                // After a logged failure, such as a wrong key or bad padding, the method returns
                // the UTF-8 text of whatever was written, which may be empty.
                LogManager.WriteError(e);
            }
            finally
            {
                encstream.Close();
                ct.Dispose();
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }
}
