/*
 * Stores uploaded bytes as files in a "files" folder relative to the working directory, and keeps
 * their metadata as BlobFileDto rows in PlatformDbContext. Both upload overloads end in
 * CreateAsync, which names the disk file after a new Guid plus the original extension, writes the
 * file and then saves the row. The GetFileAsync overloads find a row by id, stored path, or
 * provider name and key, and pass it to Read, which loads the bytes from disk. Listing, renaming
 * and lookup by ids touch only the database, so a rename never moves the disk file.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;

namespace IxvoLio.Abp.Platform.Blobs;

public class BlobFileAppService(PlatformDbContext db) : IBlobFileAppService, ITransientDependency
{
    public async Task<BlobFileDto> CreateAsync(CreateBlobFileDto input)
    {
        // The id also names the disk file: format "N" gives 32 hex digits with no hyphens, so
        // "a.bin" is stored as those digits plus ".bin" and two uploads with the same name cannot
        // clash.
        var id = Guid.NewGuid();
        // FileType falls back to application/octet-stream when it is null or empty; Size is the
        // length of input.Bytes, so null Bytes throws here before anything is written.
        var file = new BlobFileDto
        {
            Id = id, FileName = input.FileName, FilePath = id.ToString("N") + Path.GetExtension(input.FileName),
            FileType = string.IsNullOrEmpty(input.FileType) ? "application/octet-stream" : input.FileType,
            Size = input.Bytes.Length, ProviderName = input.ProviderName, ProviderKey = input.ProviderKey
        };
        Directory.CreateDirectory("files");
        // The file is written before the row is saved, so a saved row already has its file on disk
        // when Read looks for it.
        await File.WriteAllBytesAsync(Path.Combine("files", file.FilePath), input.Bytes);
        db.BlobFiles.Add(file);
        await db.SaveChangesAsync();
        return file;
    }

    public async Task<BlobFileDto> UploadFileAsync(UploadFileInputDto input)
    {
        // The whole upload is buffered in memory because CreateAsync takes a byte array.
        using var stream = new MemoryStream();
        await input.File.CopyToAsync(stream);
        return await CreateAsync(new CreateBlobFileDto
        {
            FileName = input.File.FileName, FileType = input.File.ContentType, Bytes = stream.ToArray(),
            ProviderName = input.ProviderName, ProviderKey = input.ProviderKey
        });
    }

    /// <summary>
    /// UploadStreamInputDto derives from CreateBlobFileDto, so the input passes straight through.
    /// </summary>
    public Task<BlobFileDto> UploadFileAsync(UploadStreamInputDto input) => CreateAsync(input);

    public async Task<RawFileDto> GetFileAsync(Guid id) => Read(await db.BlobFiles.FindAsync(id));

    public async Task<RawFileDto> GetFileAsync(string filePath) =>
        Read(await db.BlobFiles.FirstOrDefaultAsync(x => x.FilePath == filePath));

    public async Task<RawFileDto> GetFileAsync(string providerName, string providerKey) =>
        Read(await db.BlobFiles.FirstOrDefaultAsync(x => x.ProviderName == providerName && x.ProviderKey == providerKey));

    public async Task<PagedResultDto<BlobFileDto>> GetFileListAsync(BlobFileListDto input)
    {
        // A null or empty Filter keeps every row; otherwise FileName must contain the filter text.
        var query = db.BlobFiles.Where(x => string.IsNullOrEmpty(input.Filter) || x.FileName.Contains(input.Filter));
        // TotalCount counts every match before paging, and the items are sorted by FileName and
        // then paged: SkipCount 10 with MaxResultCount 10 returns matches 11 to 20.
        return new PagedResultDto<BlobFileDto>
        {
            TotalCount = await query.CountAsync(),
            Items = await query.OrderBy(x => x.FileName).Skip(input.SkipCount).Take(input.MaxResultCount).ToListAsync()
        };
    }

    public async Task<BlobFileDto> ReNameFileAsync(Guid id, BlobFileReNameDto input)
    {
        // Only FileName changes; FilePath keeps its id-based name.
        var file = await db.BlobFiles.FindAsync(id) ?? throw new UserFriendlyException($"File {id} not found.");
        file.FileName = input.FileName;
        await db.SaveChangesAsync();
        return file;
    }

    public Task<List<BlobFileDto>> GetInfoByIdsAsync(List<Guid> ids) => db.BlobFiles.Where(x => ids.Contains(x.Id)).ToListAsync();

    /// <summary>
    /// No matching row gives null; a row whose disk file is missing makes ReadAllBytes throw.
    /// </summary>
    private static RawFileDto Read(BlobFileDto info) =>
        info == null ? null : new RawFileDto { Info = info, Bytes = File.ReadAllBytes(Path.Combine("files", info.FilePath)) };
}
