/*
 * Static file helpers for size formatting, file-name cleanup, recursive folder deletion, and UTF-8
 * text writing and reading; the text helpers log failures and return false. The MD5 helpers are
 * instance methods: MD5_VerificarHash hashes the file with MD5_Hash and compares uppercase hex
 * strings.
 */
namespace PribeBex.Base.Utils.IO
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text; 
    using PribeBex.Base.Log;

    public class FuncionesIO
    {
        /// <summary>
        /// Divides by 1024 until the value is below 1024 or the unit reaches GB, so larger sizes
        /// stay in GB. For example, 1536 gives "1.5 KB" and 2048 gives "2 KB", because "0.##" drops
        /// trailing zeros. Values below 1024, including negative ones, stay in B.
        /// </summary>
        public static string TamanoArchivoFormato(double Longitud)
        {
            string[] sizes = { "B", "KB", "MB", "GB" };
            double len = Longitud;
            int order = 0;
            while (len >= 1024 && order + 1 < sizes.Length)
            {
                order++;
                len = len / 1024;
            }

            return String.Format("{0:0.##} {1}", len, sizes[order]);
        }

        /// <summary>
        /// Same logic as the double overload, applied to the Int64 length after it is converted to
        /// double.
        /// </summary>
        public static string TamanoArchivoFormato(Int64 Longitud)
        {
            string[] sizes = { "B", "KB", "MB", "GB" };
            double len = Longitud;
            int order = 0;
            while (len >= 1024 && order + 1 < sizes.Length)
            {
                order++;
                len = len / 1024;
            }

            return String.Format("{0:0.##} {1}", len, sizes[order]);
        }

        /// <summary>
        /// Each character that Path.GetInvalidFileNameChars reports for the current platform is
        /// replaced by "_". On Windows, "informe:2?.txt" becomes "informe_2_.txt".
        /// </summary>
        public static string SanitizarNombreArchivo(string Nombre)
        {
            Path.GetInvalidFileNameChars().ToList().ForEach(x =>
                {
                    Nombre = Nombre.Replace(Convert.ToString(x), "_");
                });

            return Nombre;
        }

        // Create a hash object

        // Open a file stream to the desired file in order to create a hash
        // Compute the hash by passing the stream to the ComputeHash(Stream stream) function
        public string MD5_Hash(string RutaArchivo)
        {
            using MD5 md5Obj = MD5.Create();
            // The stream is closed whether or not hashing succeeds.
            using Stream stm = new FileStream(RutaArchivo, FileMode.Open, FileAccess.Read);
            // ComputeHash reads the stream to its end, giving 16 bytes.
            byte[] hashBytes = md5Obj.ComputeHash(stm);
            stm.Close();

            // Return the hex string representation of the hash byte[] by calling the ByteArrayToString() function
            return this.ByteArrayToString(hashBytes).ToUpperInvariant();
        }

        public bool MD5_VerificarHash(string RutaArchivo, string Hash)
        {
            // The supplied hash is uppercased to match MD5_Hash's output, so the case used by the
            // caller does not matter. A blank hash returns false without opening the file.
            Hash = Hash.Trim().ToUpperInvariant();

            if (!string.IsNullOrWhiteSpace(Hash))
            {
                string verify = this.MD5_Hash(RutaArchivo);
                return Hash == verify;
            }

            return false;
        }

        // Function to convert a byte[] to a hex string
        private string ByteArrayToString(byte[] arrInput)
        {
            StringBuilder sOutput = new StringBuilder(arrInput.Length);
            int i = 0;
            for (i = 0; i <= arrInput.Length - 1; i++)
            {
                // "X2" gives two hex digits per byte, so a 16-byte MD5 becomes 32 characters.
                sOutput.Append(arrInput[i].ToString("X2"));
            }

            return sOutput.ToString().ToLower();
        }

        /// <summary>
        /// Subfolders are emptied recursively first, then files are deleted one by one with
        /// failures ignored, and the folder itself is deleted last without recursion. The result is
        /// true only if that last delete succeeds, which needs the folder to exist and be empty.
        /// Any leftover file or subfolder therefore makes it false.
        /// </summary>
        public static bool Ruta_Borrar(string Ruta)
        {
            bool Exito = false;
            DirectoryInfo Dir = new DirectoryInfo(Ruta);

            if (Dir.Exists)
            {
                foreach (DirectoryInfo Subdir in Dir.GetDirectories())
                {
                    Ruta_Borrar(Subdir.FullName);
                }

                foreach (FileInfo ArchivoInterno in Dir.GetFiles())
                {
                    try
                    {
                        ArchivoInterno.Delete();
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            try
            {
                Dir.Delete();
                Exito = true;
            }
            catch (Exception)
            {
            }

            return Exito;
        }

        /// <summary>
        /// FileInfo.Delete does nothing for a file that does not exist, so that case still returns
        /// true.
        /// </summary>
        public static bool Archivo_Borrar(string RutaArchivo)
        {
            FileInfo archivo = new FileInfo(RutaArchivo);
            try
            {
                archivo.Delete();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // convert string to stream--- used for writing textfiles
        public static bool Archivo_EscribirString(string RutaArchivo, string ContenidoString, FileMode ModoApertura = FileMode.Create)
        {
            // Any exception is logged and reported as false. The streams are closed on that path
            // too.
            bool Exito = false;

            // With the default FileMode.Create an existing file is overwritten; with
            // FileMode.Append the text goes at its end.
            try
            {
                using FileStream Fichero = new FileStream(RutaArchivo, ModoApertura);

                if (Fichero.CanWrite)
                {
                    using StreamWriter SR = new StreamWriter(Fichero, Encoding.UTF8);
                    // Encoding.UTF8 writes a byte-order mark when the file starts empty.
                    SR.Write(ContenidoString);
                    SR.Close();
                    Fichero.Close();
                    Exito = true;
                }
            }
            catch (Exception ex)
            {
                LogHandler.LogError("Error al escribir archivo " + RutaArchivo, ex);
            }

            return Exito;
        }

        public static bool Archivo_LeerString(string RutaArchivo, ref string ContenidoString, Exception Excepcion = null)
        {
            bool Exito = false;

            ContenidoString = string.Empty;
            // A missing file returns false with ContenidoString empty and logs nothing.
            if (File.Exists(RutaArchivo))
            {
                try
                {
                    using FileStream Fichero = new FileStream(RutaArchivo, FileMode.Open, FileAccess.Read);
                    if (Fichero.CanRead)
                    {
                        using StreamReader SR = new StreamReader(Fichero);
                        // StreamReader uses a byte-order mark to pick the encoding if there is
                        // one, and UTF-8 otherwise.
                        ContenidoString = SR.ReadToEnd();
                        SR.Close();
                        Fichero.Close();
                        Exito = true;
                    }
                }
                catch (Exception ex)
                {
                    LogHandler.LogError("Error al leer archivo: " + RutaArchivo, ex);
                    Excepcion = ex;
                }
            }

            return Exito;
        }
    }
}
