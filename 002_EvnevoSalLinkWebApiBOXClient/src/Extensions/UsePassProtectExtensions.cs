/*
 * Encrypts and decrypts strings with AES through the PassProtect2 library, using one shared
 * password held in a static field. Both methods pass a scratch string by reference and let any
 * library exception reach the caller unchanged.
 */
using Evnevo.PassProtect2;
using Evnevo.SalLinkWebApi.BOXClient.Env;

namespace Evnevo.SalLinkWebApi.BOXClient.Extensions
{
    static class UsePassProtectExtensions
    {
 
        /// <summary>
        /// Both methods read this value, so text encrypted under one value can be decrypted here
        /// only while the same value is in place.
        /// </summary>
        private static readonly string _sCommonPassword = "YOUR_COMMON_PASSWORD";
     
        /// <summary>
        /// 文字列を 共通パスワードを使用して暗号化します。
        /// </summary>
        /// 文字列
        /// <returns>暗号化文字列</returns>
        public static string EncryptPassProtect(this string src)
        {
            string result = string.Empty;
            // Receives an extra output from the library call, which is not used afterwards.
            string sOut = string.Empty;

            try
            {
                //暗号化
                result = Evnevo.PassProtect2.Protect.EncryptStringAES(src, _sCommonPassword, ref sOut);
            }
            catch
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// 文字列を 共通パスワードを使用して復号化します。
        /// </summary>
        /// 文字列
        /// <returns>復号化文字列</returns>
        public static string DecryptPassProtect(this string src)
        {
            string result = string.Empty;
            string sOut = string.Empty;

            // The web clients apply this to response bodies before JSON parsing, so it has to
            // mirror the encryption the server performs.
            try
            {
                //復号化
                result = Evnevo.PassProtect2.Decode.DecryptStringAES(src, _sCommonPassword, ref sOut);
            }
            catch
            {
                throw;
            }

            return result;
        }
      
    }
}
