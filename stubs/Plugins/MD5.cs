// Stand-in for the MD5 helper the game signs its requests with (namespace MD5, class MD5):
// it hands the digest on to System.Security.Cryptography.MD5.
using System.Collections.Generic;
using System.Text;

namespace MD5
{
	public class MD5
	{
		List<byte> input;
		byte[] digest;

		public void init() { input = new List<byte>(); digest = null; }

		public void update(char[] chars, ulong length)
		{
			input.AddRange(Encoding.UTF8.GetBytes(chars, 0, (int)length));
		}

		public void md5final() { digest = System.Security.Cryptography.MD5.HashData(input.ToArray()); }

		public string toHexString()
		{
			StringBuilder hex = new StringBuilder();
			foreach (byte b in digest) hex.Append(b.ToString("x2"));
			return hex.ToString();
		}
	}
}
