/*
 * Produces uppercase hexadecimal MD5 digests without dashes from a UTF-8 string or a byte array,
 * and checks a value against a stored hash with a 4-character salt embedded in it. Verify reads
 * the two digits at positions 3 and 4 as the salt's offset and removes them. It then cuts the salt
 * out at that offset, hashes the value followed by the salt, and compares the result with the
 * rest. All methods overwrite the shared EncStringBytes field and reuse one hasher.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace PribeBex.Base.Utils.Cifrado
{
    [System.Diagnostics.DebuggerStepThrough]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Roslynator", "RCS1102:Make class static.", Justification = "<Pendiente>")]
    public class MD5
    {
        byte[] EncStringBytes;
        readonly UTF8Encoding Encoder = new();
        readonly System.Security.Cryptography.MD5 MD5Hasher = System.Security.Cryptography.MD5.Create();

        public string Encrypt(string EncString)
        {
            EncStringBytes = Encoder.GetBytes(EncString);
            EncStringBytes = MD5Hasher.ComputeHash(EncStringBytes);
            return BitConverter.ToString(EncStringBytes).Replace("-", null);
        }
        public string Encrypt(ref byte[] EncBytes)
        {
            EncStringBytes = MD5Hasher.ComputeHash(EncBytes);
            return BitConverter.ToString(EncStringBytes).Replace("-", null);
        }
        public bool Verify(ref byte[] DecBytes, string Hash)
        {
            // Example: if positions 3–4 read "07", they are removed, the four characters then at
            // index 7 are the salt, and what remains must equal the digest; non-digits or a
            // too-short hash make the parsing throw.
            int Rec = Convert.ToInt32(Hash.Substring(3, 2));
            Hash = Hash.Remove(3, 2);
            string RecString = Hash.Substring(Rec, 4);
            Hash = Hash.Remove(Rec, 4);
            // Salt bytes are appended after DecBytes in UTF-8, giving the same input as the string
            // overload's S + RecString.
            EncStringBytes = MD5Hasher.ComputeHash([.. DecBytes, .. Encoder.GetBytes(RecString)]);
            string ComparacionString;
            ComparacionString = BitConverter.ToString(EncStringBytes);
            ComparacionString = ComparacionString.Replace("-", null);
            // Ordinal, case-sensitive comparison, so a stored hash in lowercase hex never matches.
            if ((ComparacionString ?? "") == (Hash ?? ""))
                return true;
            else if ((ComparacionString ?? "") != (Hash ?? ""))
                return false;
            return false;
        }
        public bool Verify(string S, string Hash)
        {
            int Rec = Convert.ToInt32(Hash.Substring(3, 2));
            Hash = Hash.Remove(3, 2);
            string RecString = Hash.Substring(Rec, 4);
            Hash = Hash.Remove(Rec, 4);
            EncStringBytes = Encoder.GetBytes(S + RecString);
            EncStringBytes = MD5Hasher.ComputeHash(EncStringBytes);
            string ComparacionString;
            ComparacionString = BitConverter.ToString(EncStringBytes);
            ComparacionString = ComparacionString.Replace("-", null);
            if ((ComparacionString ?? "") == (Hash ?? ""))
                return true;
            else if ((ComparacionString ?? "") != (Hash ?? ""))
                return false;
            return false;
        }
    }
}
