/*
 * Single-string DTOs holding either plain text or Base64 ciphertext, depending on the direction.
 */
namespace IxvoLio.Abp.Platform.Encrypts;

public class RsaEncryptInputDto
{
    public string Text { get; set; }
}

public class RsaEncryptOutputDto
{
    public string Text { get; set; }
}
