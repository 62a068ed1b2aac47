/*
 * Turns a Base64 ciphertext and pass phrase back into UTF-8 text in one call; any failure, such as
 * bad Base64, a wrong key or bad padding, returns an empty string instead of throwing.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MotoTRBO_OpenTrack
{
    // TripleDES (ECB, key = MD5 of the pass phrase) over Base64 text.
    public class Cryptography12
    {
        public string DecryptString(string Texto, string Chave)
        {
            try
            {
                using (MD5 md5 = MD5.Create())
                using (TripleDES des = TripleDES.Create())
                {
                    // MD5 yields 16 bytes, a valid two-key TripleDES key length.
                    des.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(Chave));
                    des.Mode = CipherMode.ECB;
                    byte[] Dados = Convert.FromBase64String(Texto);
                    return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(Dados, 0, Dados.Length));
                }
            }
            catch (Exception)
            {
                // Callers cannot tell a failure from a ciphertext that decrypts to empty text.
                return string.Empty;
            }
        }
    }
}
