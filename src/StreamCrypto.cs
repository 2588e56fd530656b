using System;
using System.IO;

/// <summary>
/// Extensions for <see cref="Stream"/> class that allow encrypting/decrypting data
/// using RSA algorithm.
/// </summary>
static class StreamCrypto
{
  /// <summary>The public exponent (65537).</summary>
  private static readonly LargeInteger publicExponent = LargeInteger.ValueOf(65537ul);
  /// <summary>The source of random data.</summary>
  private static readonly RandomSource randomSource = new RandomSource();
  /// <summary>Wraps the specified data stream with an RSA cipher whose
  /// modulus is built from the given bytes followed by the decoded Base64 text.</summary>
  /// <param name="source">The data stream to be wrapped.</param>
  /// <param name="key_prefix">The leading bytes of the modulus.</param>
  /// <param name="key_data">The Base64-encoded remaining bytes of the modulus.</param>
  /// <returns>The wrapped data stream.</returns>
  public static Stream CreateKeyedStream(Stream source, byte[] key_prefix, string key_data) {
    // Throws FormatException if key_data is not valid Base64, before any buffer is allocated.
    byte[] source_bits = Convert.FromBase64String(key_data);
    byte[] dest_bits = new byte[key_prefix.Length + source_bits.Length];
    Buffer.BlockCopy(key_prefix, 0, dest_bits, 0, key_prefix.Length);
    // The decoded bytes are copied after the prefix, so the prefix supplies the leading bytes of
    // the modulus; swapping the two copies would produce a different key.
    Buffer.BlockCopy(source_bits, 0, dest_bits, key_prefix.Length, source_bits.Length);
    LargeInteger modulus = new LargeInteger(1, dest_bits);
    RsaKeyParameters key_params = new RsaKeyParameters(false, modulus, publicExponent);
    KeyedCipher cipher = new KeyedCipher(new CipherConfig(false, key_params, false));
    CryptoContext context = new CryptoContext();
    context.Initialize(cipher.GetKeyMaterial());
    // The same cipher instance feeds the source adapter and supplied the key material for the
    // context.
    return new CryptoStream(new StreamSourceAdapter(source, cipher), context, randomSource, false);
  }
}
