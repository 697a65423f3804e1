/*
 * Turns a string into UTF-8 bytes, encrypts them through AES.AESEncrypt256 with a fixed key and
 * returns Base64 text; GetString hands such text and the same key to AES.AESDecrypt256.
 */
using System.Text;
using AESENC;
using System;

public static class SafeSaveUtil
{
    private static string key = "YOUR_AES_256_KEY_PLACEHOLDER_32B";

    public static string SetString(string value)
    {
        byte[] encValue = Encoding.UTF8.GetBytes(value);
        byte[] enc = AES.AESEncrypt256(encValue, key);
        return Convert.ToBase64String(enc);
    }

    public static string GetString(string value)
    {
        return AES.AESDecrypt256(value, key);
    }
}
