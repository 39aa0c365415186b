/*
 * Moves document data between memory and disk: the write methods create or truncate a file and put
 * raw bytes in it, and the read methods load a whole file into one array. Two methods build dated
 * storage folders under a configured root, one of them also writing the file. Every file method
 * reports through its string return, which is empty on success and otherwise a fixed prompt or the
 * caught exception's message, so callers must test that string rather than catch exceptions.
 * WriteFile stores text as UTF-16 and ReadFile reads it back the same way, while GetContent and
 * GetText convert between text and Base64 of its UTF-8 bytes.
 */
using System;
using System.Text;
using System.Configuration;
using PRITATO.Base.Config;
using System.IO;
using System.Data;

namespace PRITATO.Base.Files
{
    /// <summary> 
    /// 文件
    /// </summary>
    public class CFileAccess
    {
        #region 写文件

        /// <summary>
        /// All members are static, so an instance carries no state and is never needed to call
        /// them.
        /// </summary>
        public CFileAccess() { }

        /// <summary> 
        /// 写文件
        /// </summary>
        /// <param name="as_filename">带完整路径和后缀的文件名</param>
        /// <param name="tmpData">字节数组</param>
        /// <returns>操作结果</returns>
        public static string WriteFile(string as_filename, byte[] tmpData)
        {
            // ls_return is the result for every exit path; the empty string means the bytes were
            // written.
            string ls_return = "";
            try
            {
                // Only the exact empty string is rejected here; a null name passes this test,
                // fails in the FileStream constructor, and that exception's message is returned.
                if (as_filename == "")
                {
                    ls_return = "请指定路径和文件名";
                    return ls_return;
                }

                //如文件不存在则创建文件，如果文件存在则覆盖文件
                FileStream fs = new FileStream(as_filename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                BinaryWriter wrt = new BinaryWriter(fs, System.Text.Encoding.Unicode);

                // The bytes go straight to BaseStream, so the Unicode encoding handed to the
                // writer never touches them and the file holds tmpData exactly.
                wrt.BaseStream.Write(tmpData, 0, tmpData.Length);

                // Closing the BinaryWriter also closes fs, so the later fs.Close is a repeat call
                // on a stream that is already closed.
                wrt.Close();
                wrt = null;
                fs.Close();
                fs = null;
                ls_return = "";
            }
            catch (Exception e)
            {
                ls_return = e.Message;
            }
            return ls_return;
        }
        /// <summary>
        /// Stores text under the KM_DocPath app setting in a subfolder chosen by type and by the
        /// current year and month, creating folders as needed, and overwrites any file of the same
        /// name there.
        /// </summary>
        public static string WriteFileFromZW(string as_filename, string as_FileData, int type)
        {
            string ls_return = "";
            // The setting is read before the try block, so a failure while loading configuration
            // is thrown to the caller instead of returned as text.
            string path = ConfigurationSettings.AppSettings["KM_DocPath"];
            if (path == null || path == "")
            {
                // A missing or empty KM_DocPath ends the call before any folder or file is
                // touched.
                ls_return = "请指定路径";
                return ls_return;
            }            
            
            try
            {
                if (as_filename == "")
                {
                    ls_return = "请指定文件名";
                    return ls_return;
                }
                // Types 1, 2 and 3 pick the File, Case or Que branch; any other value adds no
                // branch, so the dated folders sit directly under the root.
                switch (type)
                {
                    case 1:
                        path += "\\File\\Doc\\";
                        break;
                    case 2:
                        path += "\\Case\\Doc\\";
                        break;
                    case 3:
                        path += "\\Que\\Doc\\";
                        break;
                }
                // The month is not zero-padded: with root R, type 2, year Y and March, the folder
                // is R\Case\Doc\Y\3.
                path += System.DateTime.Now.Year.ToString() + "\\"
                    + System.DateTime.Now.Month.ToString();
                if (!Directory.Exists(path))
                {
                    // CreateDirectory builds every missing level, so the type and year folders
                    // need not exist beforehand.
                    Directory.CreateDirectory(path);
                }
                // The name is appended only after the folder check, so as_filename may not contain
                // folders of its own that are expected to be created.
                path += "\\" + as_filename;

                //如文件不存在则创建文件，如果文件存在则覆盖文件
                FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                BinaryWriter wrt = new BinaryWriter(fs, System.Text.Encoding.Default);

                // Encoding.Default decides the bytes, and its code page depends on the platform
                // and machine settings, so whoever reads this file must decode it with that same
                // encoding rather than the UTF-16 used by ReadFile.
                byte[] bytes = System.Text.Encoding.Default.GetBytes(as_FileData);
                wrt.BaseStream.Write(bytes, 0, bytes.Length);
                wrt.Close();
                wrt = null;
                fs.Close();
                fs = null;
                ls_return = "";
            }
            catch (Exception e)
            {
                ls_return = e.Message;
            }
            return ls_return;
        }
        /// <summary> 
        /// 写文件
        /// </summary>
        /// <param name="as_filename">带完整路径和后缀的文件名</param>
        /// <param name="as_FileData">字符串a</param>
        /// <returns>操作结果</returns>
        public static string WriteFile(string as_filename, string as_FileData)
        {
            string ls_return = "";
            try
            {
                if (as_filename == "")
                {
                    ls_return = "请指定路径和文件名";
                    return ls_return;
                }

                //如文件不存在则创建文件，如果文件存在则覆盖文件
                FileStream fs = new FileStream(as_filename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                BinaryWriter wrt = new BinaryWriter(fs, System.Text.Encoding.Unicode);

                // GetBytes emits no byte-order mark, so the file is bare little-endian UTF-16:
                // "ab" becomes 61 00 62 00, which ReadFile(string, out string) turns back into
                // "ab".
                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(as_FileData);
                wrt.BaseStream.Write(bytes, 0, bytes.Length);

                wrt.Close();
                wrt = null;
                fs.Close();
                fs = null;
                ls_return = "";
            }
            catch (Exception e)
            {
                ls_return = e.Message;
            }
            return ls_return;
        }

        /// <summary>
        /// Writes the UTF-16 bytes of as_FileData to the file, replacing any existing content, and
        /// reports the outcome the same way WriteFile does.
        /// </summary>
        public static string WriteFileEncode(string as_filename, string as_FileData, string asCurMiJi)
        {
            string ls_return = "";
            try
            {
                if (as_filename == "")
                {
                    ls_return = "请指定路径和文件名";
                    return ls_return;
                }

                //如文件不存在则创建文件，如果文件存在则覆盖文件
                FileStream fs = new FileStream(as_filename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                BinaryWriter wrt = new BinaryWriter(fs, System.Text.Encoding.Unicode);

                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(as_FileData);
                byte[] bytesEncode = null;
                if (bytesEncode != null)
                {
                    wrt.BaseStream.Write(bytesEncode, 0, bytesEncode.Length);
                }
                else
                {
                    wrt.BaseStream.Write(bytes, 0, bytes.Length);
                }
                wrt.Close();
                wrt = null;
                fs.Close();
                fs = null;
                bytesEncode = null;
                bytes = null;
                ls_return = "";
            }
            catch (Exception e)
            {
                ls_return = e.Message;
            }
            return ls_return;
        }

        /// <summary>
        /// Byte-array counterpart of the string overload: abytes_FileData reaches the file
        /// unchanged, and a null array fails on its Length inside the try and comes back as the
        /// exception message.
        /// </summary>
        public static string WriteFileEncode(string as_filename, Byte[] abytes_FileData, string asCurMiJi)
        {
            string ls_return = "";
            try
            {
                if (as_filename == "")
                {
                    ls_return = "请指定路径和文件名";
                    return ls_return;
                }

                //如文件不存在则创建文件，如果文件存在则覆盖文件
                FileStream fs = new FileStream(as_filename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                BinaryWriter wrt = new BinaryWriter(fs, System.Text.Encoding.Unicode);

                byte[] bytes = abytes_FileData;
                byte[] bytesEncode = null;
                if (bytesEncode != null)
                {
                    wrt.BaseStream.Write(bytesEncode, 0, bytesEncode.Length);
                }
                else
                {
                    wrt.BaseStream.Write(bytes, 0, bytes.Length);
                }
                wrt.Close();
                wrt = null;
                fs.Close();
                fs = null;
                bytesEncode = null;
                bytes = null;
                ls_return = "";
            }
            catch (Exception e)
            {
                ls_return = e.Message;
            }
            return ls_return;
        }

        /// <summary> 
        /// 写文件
        /// </summary>
        /// <param name="as_filename">带完整路径和后缀的文件名</param>
        /// <param name="as_FileData">字符串a</param>
        /// <returns>操作结果</returns>
        public static string WriteFile_UTF8(string as_filename, string as_FileData)
        {
            string ls_return = "";
            try
            {
                if (as_filename == "")
                {
                    ls_return = "请指定路径和文件名";
                    return ls_return;
                }

                //如文件不存在则创建文件，如果文件存在则覆盖文件
                FileStream fs = new FileStream(as_filename, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                // As in the other writers, the encoding given to BinaryWriter plays no part in the
                // output.
                BinaryWriter wrt = new BinaryWriter(fs, System.Text.Encoding.UTF8);

                // UTF8.GetBytes adds no byte-order mark, so the file starts directly with the
                // text's first byte.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(as_FileData);
                wrt.BaseStream.Write(bytes, 0, bytes.Length);

                wrt.Close();
                wrt = null;
                fs.Close();
                fs = null;
                ls_return = "";
            }
            catch (Exception e)
            {
                ls_return = e.Message;
            }
            return ls_return;
        }

        #endregion

        #region 读文件

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="as_filename">带完整路径和后缀的文件名</param>
        /// <param name="abtye_FileData">输出参数，文件字节流</param>
        /// <returns>操作结果</returns>
        public static string ReadFile(string as_filename, out byte[] abtye_FileData)
        {
            string ls_return = "";
            // The out array is set to null first, so every early return and every failure leaves
            // it null rather than unassigned.
            abtye_FileData = null;
            try
            {
                if (as_filename == "")
                {
                    ls_return = "请指定路径和文件名";
                    return ls_return;
                }

                Byte[] _return;
                // A 1 MiB staging buffer; the file is read in chunks of at most this size and each
                // chunk is copied into the full-size result.
                byte[] bytes = new byte[1024 * 1024];
                long readlength = 0;
                long position = 0;

                //如文件存在则打开文件，如果文件不存在则引发异常
                FileStream fs = new FileStream(as_filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader rd = new BinaryReader(fs, System.Text.Encoding.Unicode);

                // The result is sized once from the stream length; FileShare.Read on the open
                // handle keeps other handles from writing to the file while it is read.
                _return = new byte[rd.BaseStream.Length];
                while (true)
                {
                    // Read may return fewer bytes than requested, so position advances by the
                    // count actually read; a 2.5 MiB file typically yields reads of 1 MiB, 1 MiB,
                    // 0.5 MiB and then 0.
                    readlength = rd.Read(bytes, 0, bytes.Length);
                    Array.Copy(bytes, 0, _return, position, readlength);
                    position += readlength;
                    // The final zero-length read still reaches Array.Copy, which copies nothing,
                    // before the loop stops; an empty file therefore yields a zero-length array,
                    // not null.
                    if (readlength <= 0)
                        break;
                }
                abtye_FileData = _return;
                rd.Close();
                rd = null;
                fs.Close();
                fs = null;
                ls_return = "";
            }
            catch (Exception e)
            {
                ls_return = e.Message;
                abtye_FileData = null;
            }
            return ls_return;
        }

        /// <summary>
        /// Builds root\asFuWuQiBiaoShi\asBusyCode\asFolderType\YM\ and creates it if absent,
        /// handing the path back through sResult with a trailing backslash.
        /// </summary>
        public static string CheckAndCreateFolder(string asFuWuQiBiaoShi, string asBusyCode, string asFolderType, out string sResult)
        {
            string ls_return = "参数不全，不能创建路径";
            sResult = "";
            // If any of the three parts is the empty string, the call stops before any folder work
            // and sResult stays empty; null values pass this test.
            if (asFuWuQiBiaoShi == ""
                || asBusyCode == ""
                || asFolderType == "")
                return ls_return;
            try
            {
                // The shared static CAppConfig.FuWuQiBiaoShi is assigned before GetDocRootPath is
                // called and keeps this value after the method returns.
                CAppConfig.FuWuQiBiaoShi = asFuWuQiBiaoShi;
                // Forward slashes become backslashes and backslashes at both ends are trimmed, so
                // a root of /docs/store/ turns into docs\store before the parts are appended.
                sResult = CAppConfig.GetDocRootPath().Replace("/", "\\").Trim('\\');
                // Year and month are joined with no separator or padding: year Y with month 3
                // gives the folder Y3, and with month 11 gives Y11.
                sResult = sResult + "\\" + asFuWuQiBiaoShi + "\\" + asBusyCode + "\\"
                    + asFolderType + "\\" + System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + "\\";
                if (!Directory.Exists(sResult))
                {
                    Directory.CreateDirectory(sResult);
                }
                ls_return = "";
            }
            catch (Exception e)
            {
                // The path built so far is added to the message for context, then sResult is
                // cleared, so a failed call never hands back a path.
                ls_return = e.Message + ":" + sResult;
                sResult = "";
            }
            return ls_return;
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="as_filename">带完整路径和后缀的文件名</param>
        /// <param name="as_FileData">输出参数，文件内容</param>
        /// <returns>操作结果</returns>
        public static string ReadFile(string as_filename, out string as_FileData)
        {
            string ls_return = "";
            as_FileData = "";
            try
            {
                if (as_filename == "")
                {
                    ls_return = "请指定路径和文件名";
                    return ls_return;
                }

                Byte[] _return;
                byte[] bytes = new byte[1024 * 1024];
                long readlength = 0;
                long position = 0;

                //如文件存在则打开文件，如果文件不存在则引发异常
                FileStream fs = new FileStream(as_filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader rd = new BinaryReader(fs, System.Text.Encoding.Unicode);

                _return = new byte[rd.BaseStream.Length];
                while (true)
                {
                    readlength = rd.Read(bytes, 0, bytes.Length);
                    Array.Copy(bytes, 0, _return, position, readlength);
                    position += readlength;
                    if (readlength <= 0)
                        break;
                }
                // The whole buffer is decoded as UTF-16, so a file from WriteFile(string, string)
                // reads back unchanged; a leading byte-order mark is not stripped and appears as
                // U+FEFF, and an odd trailing byte becomes a replacement character.
                as_FileData = System.Text.Encoding.Unicode.GetString(_return);
                rd.Close();
                rd = null;
                fs.Close();
                fs = null;
                ls_return = "";
            }
            catch (Exception e)
            {
                ls_return = e.Message;
                as_FileData = "";
            }
            return ls_return;
        }

        /// <summary>
        /// Same path as ReadFile(string, out string): the file is read whole in 1 MiB chunks and
        /// decoded as UTF-16 into as_FileData.
        /// </summary>
        public static string ReadFileDecode(string as_filename, out string as_FileData, string asCurMiJi)
        {
            string ls_return = "";
            as_FileData = "";
            try
            {
                if (as_filename == "")
                {
                    ls_return = "请指定路径和文件名";
                    return ls_return;
                }

                Byte[] _return;
                byte[] bytes = new byte[1024 * 1024];
                long readlength = 0;
                long position = 0;

                //如文件存在则打开文件，如果文件不存在则引发异常
                FileStream fs = new FileStream(as_filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader rd = new BinaryReader(fs, System.Text.Encoding.Unicode);

                _return = new byte[rd.BaseStream.Length];
                while (true)
                {
                    readlength = rd.Read(bytes, 0, bytes.Length);
                    Array.Copy(bytes, 0, _return, position, readlength);
                    position += readlength;
                    if (readlength <= 0)
                        break;
                }
                Byte[] bytesDecode = null;
                as_FileData = System.Text.Encoding.Unicode.GetString(_return);
                rd.Close();
                rd = null;
                fs.Close();
                fs = null;
                _return = null;
                bytesDecode = null;
                ls_return = "";
            }
            catch (Exception e)
            {
                ls_return = e.Message;
                as_FileData = "";
            }
            return ls_return;
        }

        /// <summary>
        /// Same path as ReadFile(string, out byte[]): the file's bytes are returned exactly as
        /// read, and null on any failure.
        /// </summary>
        public static string ReadFileDecode(string as_filename, out Byte[] abytes_FileData, string asCurMiJi)
        {
            string ls_return = "";
            abytes_FileData = null;
            try
            {
                if (as_filename == "")
                {
                    ls_return = "请指定路径和文件名";
                    return ls_return;
                }

                Byte[] _return;
                byte[] bytes = new byte[1024 * 1024];
                long readlength = 0;
                long position = 0;

                //如文件存在则打开文件，如果文件不存在则引发异常
                FileStream fs = new FileStream(as_filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader rd = new BinaryReader(fs, System.Text.Encoding.Unicode);

                _return = new byte[rd.BaseStream.Length];
                while (true)
                {
                    readlength = rd.Read(bytes, 0, bytes.Length);
                    Array.Copy(bytes, 0, _return, position, readlength);
                    position += readlength;
                    if (readlength <= 0)
                        break;
                }
                Byte[] bytesDecode = null;
                abytes_FileData = _return;
                rd.Close();
                rd = null;
                fs.Close();
                fs = null;
                _return = null;
                bytesDecode = null;
                ls_return = "";
            }
            catch (Exception e)
            {
                ls_return = e.Message;
                abytes_FileData = null;
            }
            return ls_return;
        }

        /// <summary>
        /// Turns text into Base64 of its UTF-8 bytes: "ab" gives bytes 61 62 and then "YWI=". An
        /// empty string gives an empty string, and null input throws inside the try and is also
        /// reported as an empty string.
        /// </summary>
        public static string GetContent(string asText)
        {
            string ls_return = "";
            try
            {
                string val = asText;
                UTF8Encoding encode = new UTF8Encoding();
                byte[] btmp = encode.GetBytes(val);
                ls_return = System.Convert.ToBase64String(btmp);
            }
            catch
            {
                ls_return = "";
            }
            return ls_return;
        }

        /// <summary>
        /// Reverses GetContent: "YWI=" decodes to bytes 61 62 and then "ab". Input that is not
        /// valid Base64 throws FormatException and yields an empty string, the same result as for
        /// empty text.
        /// </summary>
        public static string GetText(string asContent)
        {
            string ls_return = "";
            try
            {
                byte[] _btmp = System.Convert.FromBase64String(asContent);
                // This UTF8Encoding instance does not throw on invalid byte sequences and replaces
                // them with U+FFFD, so Base64 of arbitrary binary data returns altered text
                // instead of failing.
                UTF8Encoding encode = new UTF8Encoding();
                ls_return = encode.GetString(_btmp);
            }
            catch
            {
                ls_return = "";
            }
            return ls_return;
        }

        #endregion

    }
}
