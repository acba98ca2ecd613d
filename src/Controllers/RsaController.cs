/*
 * Publishes RSA encryption and decryption under api/platform/rsa. Each action passes its
 * RsaEncryptInputDto straight to the injected IRsaAppService and returns its RsaEncryptOutputDto
 * unchanged, so both directions share the same input and output shapes.
 */
using Asp.Versioning;
using IxvoLio.Abp.Platform.Encrypts;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace IxvoLio.Abp.Platform.Controllers;

[ControllerName("Platform")]
[Route("api/platform/rsa")]
public class RsaController : PlatformController, IRsaAppService
{
    private readonly IRsaAppService _appService;

    public RsaController(IRsaAppService appService)
    {
        _appService = appService;
    }

    [HttpPost("decrypt")]
    public Task<RsaEncryptOutputDto> RsaDecryptAsync(RsaEncryptInputDto input)
    {
        return _appService.RsaDecryptAsync(input);
    }

    [HttpPost("encrypt")]
    public Task<RsaEncryptOutputDto> RsaEncryptAsync(RsaEncryptInputDto input)
    {
        return _appService.RsaEncryptAsync(input);
    }
}
