/*
 * Data shapes for the blob service: BlobFileDto is both the returned metadata and the stored
 * database row, RawFileDto pairs it with the file's bytes, and the others carry request input.
 */
namespace IxvoLio.Abp.Platform.Blobs;

public class BlobFileDto
{
    public Guid Id { get; set; }
    public string FileName { get; set; }
    public string FileType { get; set; }
    /// <summary>
    /// Holds only the disk file name inside the files folder, built from Id plus the original
    /// extension.
    /// </summary>
    public string FilePath { get; set; }
    public long Size { get; set; }
    public string ProviderName { get; set; }
    public string ProviderKey { get; set; }
}

public class RawFileDto
{
    public BlobFileDto Info { get; set; }
    public byte[] Bytes { get; set; }
    /// <summary>
    /// Case-sensitive prefix test: "image/png" counts, "Image/png" does not; a null Info or
    /// FileType throws.
    /// </summary>
    public bool IsImage => Info.FileType.StartsWith("image/");
}

public class CreateBlobFileDto
{
    public string FileName { get; set; }
    public string FileType { get; set; }
    public byte[] Bytes { get; set; }
    public string ProviderName { get; set; }
    public string ProviderKey { get; set; }
}

public class UploadStreamInputDto : CreateBlobFileDto;

public class UploadFileInputDto
{
    public IFormFile File { get; set; }
    public string ProviderName { get; set; }
    public string ProviderKey { get; set; }
}

public class BlobFileListDto
{
    public string Filter { get; set; }
    public int SkipCount { get; set; }
    /// <summary>
    /// Page size is 10 when the caller leaves it out.
    /// </summary>
    public int MaxResultCount { get; set; } = 10;
}

public class BlobFileReNameDto
{
    public string FileName { get; set; }
}
