/*
 * Exposes blob file operations over HTTP by forwarding every call to an injected
 * IBlobFileAppService, which the controller also implements so it can stand in for that service.
 * Uploads are capped by MaxFileSize. The upload route takes UploadFileInputDto, which the module
 * excludes from body binding, while upload-stream takes UploadStreamInputDto. Lookups by id, path
 * or provider return file DTOs, and the two FileAsync actions turn the same lookups into raw file
 * responses.
 */
using Asp.Versioning;
using IxvoLio.Abp.Platform.Blobs;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;

namespace IxvoLio.Abp.Platform.Controllers;

[ControllerName("Platform")]
[Route("api/platform/blob-file")]
public class BlobFileController : PlatformController, IBlobFileAppService
{
    /// <summary>
    /// 1024 * 1024 * 500 gives 524,288,000 bytes, which is the request size limit on both upload
    /// routes.
    /// </summary>
    private const long MaxFileSize = 1024L * 1024 * 500; // 最大文件大小为 500MB
    private readonly IBlobFileAppService _appService;

    public BlobFileController(IBlobFileAppService appService)
    {
        _appService = appService;
    }

    [HttpPost]
    public Task<BlobFileDto> CreateAsync(CreateBlobFileDto input)
    {
        return _appService.CreateAsync(input);
    }

    [RequestSizeLimit(MaxFileSize)]
    [HttpPost]
    [Route("upload")]
    public async Task<BlobFileDto> UploadFileAsync(UploadFileInputDto fileInput)
    {
        return await _appService.UploadFileAsync(fileInput).ConfigureAwait(false);
    }

    [RequestSizeLimit(MaxFileSize)]
    [HttpPost]
    [Route("upload-stream")]
    public Task<BlobFileDto> UploadFileAsync(UploadStreamInputDto input)
    {
        return _appService.UploadFileAsync(input);
    }

    [HttpGet]
    [Route("info/{id}")]
    public Task<RawFileDto> GetFileAsync(Guid id)
    {
        return _appService.GetFileAsync(id);
    }

    [HttpGet]
    [Route("info")]
    public Task<RawFileDto> GetFileAsync(string filePath)
    {
        return _appService.GetFileAsync(filePath);
    }

    [HttpGet("provider")]
    public Task<RawFileDto> GetFileAsync(string providerName, string providerKey)
    {
        return _appService.GetFileAsync(providerName, providerKey);
    }

    [HttpGet]
    public Task<PagedResultDto<BlobFileDto>> GetFileListAsync(BlobFileListDto input)
    {
        return _appService.GetFileListAsync(input);
    }

    [HttpPut("rename")]
    public Task<BlobFileDto> ReNameFileAsync(Guid id, BlobFileReNameDto input)
    {
        return _appService.ReNameFileAsync(id, input);
    }

    [HttpGet]
    [Route("{id}")]
    public async Task<ActionResult> FileAsync(Guid id)
    {
        // A null result from the service becomes a 404 instead of reaching the File call with no
        // data.
        var fileResult = await _appService.GetFileAsync(id).ConfigureAwait(false);
        if (fileResult is null)
        {
            return NotFound();
        }

        // An empty download name leaves out the Content-Disposition attachment header, so images
        // show inline while other files download under their stored name.
        return File(fileResult.Bytes, fileResult.Info.FileType,
            fileResult.IsImage ? string.Empty : fileResult.Info.FileName);
    }

    /// <summary>
    /// The literal www segment takes routing precedence over the {id} template, so a request to
    /// /www reaches this action and not the Guid one.
    /// </summary>
    [HttpGet]
    [Route("www")]
    public async Task<ActionResult> FileAsync(string filePath)
    {
        var fileResult = await _appService.GetFileAsync(filePath).ConfigureAwait(false);
        if (fileResult is null)
        {
            return NotFound();
        }

        return File(fileResult.Bytes, fileResult.Info.FileType,
            fileResult.IsImage ? string.Empty : fileResult.Info.FileName);
    }

    [HttpPost("infos-by-ids")]
    public async Task<List<BlobFileDto>> GetInfoByIdsAsync(List<Guid> ids)
    {
        return await _appService.GetInfoByIdsAsync(ids).ConfigureAwait(false);
    }
}
