/*
 * Declares an MD5 subclass with only a public parameterless constructor.
 */
using System.Security.Cryptography;

public class MD5CryptoServiceProvider:MD5
{
	public MD5CryptoServiceProvider()
	{
	}
}
