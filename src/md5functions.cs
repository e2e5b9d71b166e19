using System.Security.Cryptography;
using System.Text;

public class md5functions
{
	//lower-case hex, as PHP's md5() gives it
	public static string Md5Sum(string strToEncrypt)
	{
		return System.Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt)));
	}
}
