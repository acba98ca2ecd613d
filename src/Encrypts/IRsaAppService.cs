/*
 * Contract for RSA encryption and decryption of text through one DTO pair.
 */
namespace IxvoLio.Abp.Platform.Encrypts;

public interface IRsaAppService
{
    Task<RsaEncryptOutputDto> RsaDecryptAsync(RsaEncryptInputDto input);
    Task<RsaEncryptOutputDto> RsaEncryptAsync(RsaEncryptInputDto input);
}
