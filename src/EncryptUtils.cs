/*
 * Hashes a file's contents with MD5 and returns the digest as lowercase hex.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class EncryptUtils {
    /// <summary>
    /// 获取文件的MD5码
    /// </summary>
    /// <param name="fileNme">参数为文件的绝对路径</param>
    /// <returns>MD5</returns>
    public static string GetFileMd5(string fileNme) {
        try {
            FileStream file = new FileStream(fileNme, FileMode.Open, FileAccess.Read);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            file.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++) {
                // "x2" writes each byte as two lowercase hex digits, so the 16-byte digest becomes
                // 32 characters.
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        } catch (Exception ex) {
            // Any failure, such as a missing file, is rethrown as a plain Exception that keeps
            // only the original message.
            throw new Exception("GetFileMd5() fail, error:" + ex.Message);
        }
    }
}
