/*
 * Validates the running server against a licence XML file and the ProductKey application setting,
 * returning an empty string on success or an error message otherwise. Both public checks take the
 * host's first IP address joined with its host name, encrypt it with LicenceEncrypt and compare it
 * with the Root/Info node. They then decrypt ProductKey with CDKeyDecrypt into a '#'-separated
 * value. Its first field, once encrypted, must match Root/Licence, and its second field is an
 * expiry date. LogonCheckLicence also reports a pass through its ref flag and warns when expiry is
 * near. The XML document and file stream fields are shared by both checks and cleared after each
 * one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Management;
using System.Net;
using System.Collections;

namespace PRITATO.Base.Licence
{
    /// <summary>
    /// 产品许可类
    /// </summary>
    public class CProductLicence
    {
        public CProductLicence()
        {
        }

        #region 常量定义

        private bool hasCheckLicence = false;
        /// <summary>
        /// Becomes true as soon as either check method is entered, whether the check then passes or
        /// fails, and nothing in this class sets it back to false.
        /// </summary>
        public bool HasCheckLicence
        {
            get
            {
                return hasCheckLicence;
            }
        }

        #endregion

        #region 变量定义

        /// <summary>
        /// Set by each check while it reads the licence file and set back to null in that check's
        /// finally block, so these fields hold nothing between calls.
        /// </summary>
        private FileStream objFS = null;
        private XmlDocument objLicence = null;
        #endregion

        /// <summary>
        /// Returns an empty string with ispass true when every check passes, and a non-empty
        /// message with ispass false on any failure. When the expiry date is less than a month away
        /// it returns a warning message with ispass still true. ispass is cleared first, so callers
        /// see false for every early return and for any exception, which the catch turns into a
        /// message.
        /// </summary>
        public string LogonCheckLicence(ref bool ispass)
        {
            string ls_return = "";
            ispass = false;
            hasCheckLicence = true;
            try
            {
                #region 检验基础参数设置

                string IP, Licence_File, ProductKey;

                // An empty result means the host reported no address, which ends the check before
                // the licence file is touched.
                IP = GetIPInfo();

                if (IP == "" || IP == null)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n获取不到服务器IP地址,请写管理员联系!";
                    return ls_return;
                }
                Licence_File = System.AppDomain.CurrentDomain.BaseDirectory + @"\Licence\Jaltero.licence";
                // If the ProductKey setting is absent, the indexer yields null and ToString
                // throws; the catch below turns that into the returned message.
                ProductKey = System.Configuration.ConfigurationSettings.AppSettings["ProductKey"].ToString();
                if (Licence_File == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n获取不到产品的许可证的存放路径,请写管理员联系!";
                    return ls_return;
                }
                if (ProductKey == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n获取不到产品序列号,请写管理员联系!";
                    return ls_return;
                }
                if (!File.Exists(Licence_File))
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品许可证书不存在,请写管理员联系!";
                    return ls_return;
                }
                #endregion
                objLicence = new XmlDocument();
                objFS = new FileStream(Licence_File, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (objFS == null || objFS.Length <= 0)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品许可证书内容不正确,请写管理员联系!";
                    return ls_return;
                }
                // A file that is not well-formed XML throws here and is reported through the
                // catch.
                objLicence.Load(objFS);
                if (objLicence == null)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n加载产品许可证书出现异常,请写管理员联系!";
                    return ls_return;
                }
                //IP
                XmlNode xmlNode;
                // SelectSingleNode returns null when Root/Info is missing, so the InnerText access
                // throws and the catch reports it; the same holds for Root/Licence below.
                xmlNode = objLicence.SelectSingleNode("Root/Info");
                string LicenceIP;
                LicenceIP = xmlNode.InnerText.ToString();
                if (LicenceIP == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品许可证书许可IP不能为空,请与管理员联系!";
                }
                //许可CPU
                xmlNode = objLicence.SelectSingleNode("Root/Licence");
                string LicenceCPU;
                LicenceCPU = xmlNode.InnerText.ToString();
                if (LicenceCPU == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品许可证书的许可CPU不正确,请与管理员联系!";
                    return ls_return;
                }
                // The licence stores the IP value in encrypted hex form, so the live
                // address-plus-host-name string is encrypted the same way before the two are
                // compared.
                if (this.LicenceEncrypt(IP) != LicenceIP)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品许可证书许可IP不正确,请与管理员联系!";
                    return ls_return;
                }
                //产品序列号
                string pKeyDecryStr;
                // CDKeyDecrypt returns its input unchanged on failure, so an undecryptable key
                // comes back as the raw key text rather than as an empty string.
                pKeyDecryStr = this.CDKeyDecrypt(ProductKey);
                if (pKeyDecryStr == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号解密不正确,请与管理员联系!";
                    return ls_return;
                }
                // Requiring at least two '#' fields here is what makes the reads of index 1 below
                // safe.
                if (pKeyDecryStr.Split('#').Length == 1)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号不正确,请与管理员联系!";
                    return ls_return;
                }
                if (pKeyDecryStr.Split('#')[0] == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号中信息CPU不能为空,请与管理员联系!";
                    return ls_return;
                }
                // The first field is compared in encrypted form against Root/Licence, mirroring
                // the IP check.
                if (LicenceCPU != this.LicenceEncrypt(pKeyDecryStr.Split('#')[0]))
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号与产品许可证书的许可CPU不匹配,请与管理员联系!";
                    return ls_return;
                }
                // Today is rebuilt from its yyyy-MM-dd text, giving midnight. An expiry equal to
                // today therefore gives Compare 0 and still passes; only earlier dates fail. The
                // date field is parsed with the current culture, and text that does not parse
                // throws into the catch.
                if (DateTime.Compare(Convert.ToDateTime(pKeyDecryStr.Split('#')[1].ToString()), Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"))) < 0)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号已过有效日期,请与管理员联系!";
                    return ls_return;
                }
                // Shifting the expiry back one month catches keys close to expiry. For an expiry
                // 20 days ahead, expiry minus a month is before today, so this branch sets ispass
                // true yet still returns a warning text.
                if (DateTime.Compare(Convert.ToDateTime(pKeyDecryStr.Split('#')[1].ToString()).AddMonths(-1), Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"))) < 0)
                {
                    string ls_days = "";
                    ispass = true;
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号距离有效日期还有" + ls_days + ",请与管理员联系!";
                    return ls_return;
                }
                ispass = true;
            }

            catch (Exception ex)
            {
                ls_return = "验证产品序列号和许可证书出错：\r\n" + ex.Message.ToString();
            }
            finally
            {
                // Runs on every return path, including the early returns inside the try block.
                objLicence = null;
                objFS = null;
            }
            return ls_return;
        }


        /// <summary>
        /// 检查BS系统许可证
        /// </summary>
        /// <returns></returns>
        public string CheckLicence()
        {
            // Performs the same checks in the same order as LogonCheckLicence, but signals success
            // only by returning an empty string. It has no near-expiry branch, so any key that has
            // not yet expired passes.
            string ls_return = "";
            hasCheckLicence = true;
            try
            {
                #region 检验基础参数设置
                string IP, Licence_File, ProductKey;
                IP = GetIPInfo();
                if (IP == "" || IP == null)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n获取不到服务器IP地址,请写管理员联系!";
                    return ls_return;
                }
                Licence_File = System.AppDomain.CurrentDomain.BaseDirectory + @"\Licence\Jaltero.licence";
                ProductKey = System.Configuration.ConfigurationSettings.AppSettings["ProductKey"].ToString();
                if (Licence_File == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n获取不到产品的许可证的存放路径,请写管理员联系!";
                    return ls_return;
                }
                if (ProductKey == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n获取不到产品序列号,请写管理员联系!";
                    return ls_return;
                }
                if (!File.Exists(Licence_File))
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品许可证书不存在,请写管理员联系!";
                    return ls_return;
                }
                #endregion



                objLicence = new XmlDocument();
                objFS = new FileStream(Licence_File, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (objFS == null || objFS.Length <= 0)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品许可证书内容不正确,请写管理员联系!";
                    return ls_return;
                }
                objLicence.Load(objFS);
                if (objLicence == null)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n加载产品许可证书出现异常,请写管理员联系!";
                    return ls_return;
                }
                //IP
                XmlNode xmlNode;
                xmlNode = objLicence.SelectSingleNode("Root/Info");
                string LicenceIP;
                LicenceIP = xmlNode.InnerText.ToString();
                if (LicenceIP == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品许可证书许可IP不能为空,请与管理员联系!";
                }
                //许可CPU
                xmlNode = objLicence.SelectSingleNode("Root/Licence");
                string LicenceCPU;
                LicenceCPU = xmlNode.InnerText.ToString();
                if (LicenceCPU == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品许可证书的许可CPU不正确,请与管理员联系!";
                    return ls_return;
                }
                if (this.LicenceEncrypt(IP) != LicenceIP)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品许可证书许可IP不正确,请与管理员联系!";
                    return ls_return;
                }
                //产品序列号
                string pKeyDecryStr;
                pKeyDecryStr = this.CDKeyDecrypt(ProductKey);
                if (pKeyDecryStr == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号解密不正确,请与管理员联系!";
                    return ls_return;
                }
                if (pKeyDecryStr.Split('#').Length == 1)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号不正确,请与管理员联系!";
                    return ls_return;
                }
                if (pKeyDecryStr.Split('#')[0] == "")
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号中信息CPU不能为空,请与管理员联系!";
                    return ls_return;
                }
                if (LicenceCPU != this.LicenceEncrypt(pKeyDecryStr.Split('#')[0]))
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号与产品许可证书的许可CPU不匹配,请与管理员联系!";
                    return ls_return;
                }
                if (DateTime.Compare(Convert.ToDateTime(pKeyDecryStr.Split('#')[1].ToString()), Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"))) < 0)
                {
                    ls_return = "验证产品序列号和许可证书出错：\r\n产品序列号已过有效日期,请与管理员联系!";
                    return ls_return;
                }
            }
            catch (Exception ex)
            {
                ls_return = "验证产品序列号和许可证书出错：\r\n" + ex.Message.ToString();
            }
            finally
            {
                objLicence = null;
                objFS = null;
            }
            return ls_return;
        }

        /// <summary>
        /// 获取CPU的信息。
        /// </summary>
        /// <returns></returns>
        private string GetCpuInfo()
        {
            // Reads ProcessorId from the first Win32_Processor instance returned through WMI and
            // then stops; with no instances the result stays empty.
            String cpuInfo = "";
            ManagementClass cimobject = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = cimobject.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                break;
            }
            return cpuInfo.ToString();
        }

        private string GetIPInfo()
        {
            // Builds the machine identity from the first address in the host's address list
            // directly followed by the host name, with no separator. An empty address list leaves
            // the result empty, which the checks treat as a failure.
            string incompleteName = Dns.GetHostName();
            IPHostEntry localMachine = Dns.GetHostByName(incompleteName);
            Array ipArr = localMachine.AddressList;
            IEnumerator myEnumerator = ipArr.GetEnumerator();
            string l_ipcpuinfo = "";
            while (myEnumerator.MoveNext())
            {
                IPAddress ip = (IPAddress)myEnumerator.Current;
                l_ipcpuinfo = ip.ToString() + incompleteName;
                break;
            }
            return l_ipcpuinfo;
        }
        /// <summary>
        /// 许可证的加密方法。
        /// </summary>
        /// <param name="pToEncrypt">待加密的字符串</param>
        /// <returns></returns>
        private string LicenceEncrypt(string pToEncrypt)
        {
            // Encrypts with DES using the key and IV declared here and the provider's default CBC
            // mode and PKCS7 padding, then writes each cipher byte as two upper-case hex digits.
            // Padding always adds at least one byte and rounds up to a whole 8-byte block. A
            // 12-byte input therefore yields 16 bytes and 32 hex characters, and an 8-byte input
            // also yields 16 bytes.
            byte[] Key = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
            byte[] IV = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            try
            {
                // Encoding.Default is also used when decrypting, so both directions depend on the
                // same system code page.
                byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);
                des.Key = Key;
                des.IV = IV;
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                StringBuilder ret = new StringBuilder();
                foreach (byte b in ms.ToArray())
                {
                    ret.AppendFormat("{0:X2}", b);
                }
                ret.ToString();
                return ret.ToString();
            }
            catch
            {
                // Any failure returns the plain input instead of hex text.
                return pToEncrypt;
            }
            finally
            {
                des = null;
            }
        }
        /// <summary>
        /// 许可证的解密方法。
        /// </summary>
        /// <param name="pToDecrypt">待解密的字符串</param>
        /// <returns></returns>
        private string CDKeyDecrypt(string pToDecrypt)
        {
            // Expects the key as hex text, two characters per byte, and decrypts it with DES using
            // its own key and IV.
            byte[] Key = { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18 };
            byte[] IV = { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18 };
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            try
            {
                // Integer division drops an odd trailing character: a 5-character input such as
                // "0A1F3" becomes the two bytes 0x0A and 0x1F. A non-hex pair makes
                // Convert.ToInt32 throw into the catch.
                byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
                for (int x = 0; x < pToDecrypt.Length / 2; x++)
                {
                    int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                    inputByteArray[x] = (byte)i;
                }
                des.Key = Key;
                des.IV = IV;
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock checks and strips the padding; data of the wrong length or with
                // bad padding throws and falls to the catch.
                cs.FlushFinalBlock();
                StringBuilder ret = new StringBuilder();
                return System.Text.Encoding.Default.GetString(ms.ToArray());
            }
            catch
            {
                // Returning the input rather than an empty string means callers receive the raw
                // key text, so their later '#' and CPU checks do the rejecting.
                return pToDecrypt;
            }
            finally
            {
                des = null;
            }
        }
    }
}
