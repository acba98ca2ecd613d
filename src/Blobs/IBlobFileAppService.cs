/*
 * Contract for storing and reading blob files; in the shown implementation each GetFileAsync
 * overload returns null when nothing matches.
 */
using Volo.Abp.Application.Dtos;

namespace IxvoLio.Abp.Platform.Blobs;

public interface IBlobFileAppService
{
    Task<BlobFileDto> CreateAsync(CreateBlobFileDto input);
    Task<BlobFileDto> UploadFileAsync(UploadFileInputDto input);
    Task<BlobFileDto> UploadFileAsync(UploadStreamInputDto input);
    Task<RawFileDto> GetFileAsync(Guid id);
    /// <summary>
    /// filePath is the stored id-based name, not the original file name.
    /// </summary>
    Task<RawFileDto> GetFileAsync(string filePath);
    Task<RawFileDto> GetFileAsync(string providerName, string providerKey);
    Task<PagedResultDto<BlobFileDto>> GetFileListAsync(BlobFileListDto input);
    Task<BlobFileDto> ReNameFileAsync(Guid id, BlobFileReNameDto input);
    Task<List<BlobFileDto>> GetInfoByIdsAsync(List<Guid> ids);
}
