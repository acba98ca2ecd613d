/*
 * Encrypts UTF-8 text to Base64 and back with RSA and PKCS#1 v1.5 padding, using one 2048-bit key
 * kept as PEM in rsa-key.pem in the working directory. Each call loads the key afresh; the first
 * call creates and saves it, so later calls and restarts reuse the same key.
 */
using System.Security.Cryptography;
using System.Text;
using Volo.Abp.DependencyInjection;

namespace IxvoLio.Abp.Platform.Encrypts;

public class RsaAppService : IRsaAppService, ITransientDependency
{
    private const string KeyFile = "rsa-key.pem";

    public Task<RsaEncryptOutputDto> RsaDecryptAsync(RsaEncryptInputDto input)
    {
        using var rsa = LoadKey();
        // Input must be Base64 made by RsaEncryptAsync under the same key file, otherwise
        // FromBase64String or Decrypt throws.
        var bytes = rsa.Decrypt(Convert.FromBase64String(input.Text), RSAEncryptionPadding.Pkcs1);
        return Task.FromResult(new RsaEncryptOutputDto { Text = Encoding.UTF8.GetString(bytes) });
    }

    public Task<RsaEncryptOutputDto> RsaEncryptAsync(RsaEncryptInputDto input)
    {
        using var rsa = LoadKey();
        // A 2048-bit key with PKCS#1 v1.5 padding fits at most 256 - 11 = 245 bytes of UTF-8.
        var bytes = rsa.Encrypt(Encoding.UTF8.GetBytes(input.Text), RSAEncryptionPadding.Pkcs1);
        return Task.FromResult(new RsaEncryptOutputDto { Text = Convert.ToBase64String(bytes) });
    }

    private static RSA LoadKey()
    {
        // A key is generated on every call, then replaced by the file's key whenever the file
        // exists.
        var rsa = RSA.Create(2048);
        if (File.Exists(KeyFile))
        {
            rsa.ImportFromPem(File.ReadAllText(KeyFile));
        }
        else
        {
            File.WriteAllText(KeyFile, rsa.ExportRSAPrivateKeyPem());
        }

        return rsa;
    }
}
