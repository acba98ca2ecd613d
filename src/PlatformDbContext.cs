/*
 * EF Core context whose two sets store SysCodeDto and BlobFileDto directly as entities, so these
 * DTOs are also the table rows.
 */
using IxvoLio.Abp.Platform.Blobs;
using IxvoLio.Abp.Platform.SysCodes;
using Microsoft.EntityFrameworkCore;

namespace IxvoLio.Abp.Platform;

public class PlatformDbContext(DbContextOptions<PlatformDbContext> options) : DbContext(options)
{
    public DbSet<SysCodeDto> SysCodes => Set<SysCodeDto>();
    public DbSet<BlobFileDto> BlobFiles => Set<BlobFileDto>();
}
