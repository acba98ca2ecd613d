/*
 * Contract for a tree of system codes, each with a dotted Code such as 00001.00002 that follows
 * its parent chain.
 */
namespace IxvoLio.Abp.Platform.SysCodes;

public interface ISysCodeAppService
{
    Task<SysCodeDto> InsertAsync(CreateSysCodeDto input);
    Task<ICollection<SysCodeDto>> InsertManyAsync(CreateManySysCodeDto input);
    Task<SysCodeDto> UpdateAsync(long id, UpdateSysCodeDto input);
    /// <summary>
    /// Renumbers a parent's direct children from 00001 in their current order and rewrites their
    /// descendants' codes to match.
    /// </summary>
    Task ReGenerateCodeAsync(long? parentId);
    Task DeleteAsync(long id);
    Task<SysCodeDto> GetAsync(long id);
    /// <summary>
    /// FindAsync returns null for a missing id, whereas GetAsync throws.
    /// </summary>
    Task<SysCodeDto> FindAsync(long id);
    Task<SysCodeDto> GetByCodeAsync(string code);
    Task<SysCodeDto> GetByStandardCodeAsync(string standardCode, long? parentId);
    Task<SysCodeDto> GetByStandardCodeAsync(string standardCode, string topStandardCode);
    Task<SysCodeDto> GetByNameAsync(string name, long? parentId);
    /// <summary>
    /// The id excludes one row, so an edit can check that its own standard code is still free.
    /// </summary>
    Task<bool> ExistStandardCodeAsync(string standardCode, long? parentId, long? id);
    Task<List<SysCodeDto>> FindChildrenAsync(long? parentId, bool recursive);
    Task<List<SysCodeDto>> FindChildrenAsync(string topStandardCode, string standardCode, bool recursive);
    Task<List<SysCodeDto>> GetListAsync(List<long> ids);
    Task<List<SysCodeDto>> GetByParentStandardCodeAsync(string parentStandardCode, string topStandardCode);
    Task<List<SysCodeDto>> GetByParentIdAsync(long parentId);
}
