// Stand-in for Blake2Sharp (BLAKE2b hashing library): keyed BLAKE2b, computed by the NuGet package Konscious.Security.Cryptography.Blake2.
using Konscious.Security.Cryptography;

namespace Blake2Sharp
{
	/// <summary>
	/// Hash settings. A null or empty key gives plain (unkeyed) BLAKE2b; the digest is 64 bytes,
	/// the library's default output size.
	/// </summary>
	public sealed class Blake2BConfig
	{
		internal const int OutputSizeInBytes = 64;

		public byte[] Key { get; set; }
	}

	public static class Blake2B
	{
		public static byte[] ComputeHash(byte[] data, Blake2BConfig config)
		{
			if (data == null)
				throw new System.ArgumentNullException("data");
			byte[] key = (config != null && config.Key != null) ? config.Key : new byte[0];
			if (key.Length > 64)
				throw new System.ArgumentException("BLAKE2b keys are at most 64 bytes.", "config");
			using (HMACBlake2B blake = new HMACBlake2B(key, Blake2BConfig.OutputSizeInBytes * 8))
			{
				return blake.ComputeHash(data);
			}
		}
	}
}
