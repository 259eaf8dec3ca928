using System;
using System.IO;
using System.Security.Cryptography;

namespace Model
{
    /// <summary>
    /// The build's check code, sent with sign-in and reports so the server can tell a changed build:
    /// the start of the SHA-256 of the game's assembly file.
    /// </summary>
    public static class HDAppCheck
    {
        private static string mCode = string.Empty;

        public static void Init()
        {
            string path = typeof(HDAppCheck).Assembly.Location;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                mCode = string.Empty;
                return;
            }
            byte[] hash = SHA256.Create().ComputeHash(File.ReadAllBytes(path));
            mCode = BitConverter.ToString(hash, 0, 8).Replace("-", string.Empty).ToLowerInvariant();
        }

        public static string GetCode()
        {
            return mCode;
        }
    }
}
