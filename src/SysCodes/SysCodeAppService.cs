/*
 * Keeps a tree of codes in one table, where each row's Code is its parent's Code, a dot, then a
 * five-digit number, e.g. 00001.00002 for the second child of the first top-level code. Inserts
 * append the next number under the parent, ReGenerateCodeAsync closes gaps, and deletes and
 * recursive lookups use the dotted prefix to reach whole subtrees. Code is computed here and never
 * taken from input.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using Volo.Abp.DependencyInjection;

namespace IxvoLio.Abp.Platform.SysCodes;

public class SysCodeAppService(PlatformDbContext db) : ISysCodeAppService, ITransientDependency
{
    public async Task<SysCodeDto> InsertAsync(CreateSysCodeDto input)
    {
        // A parent that does not exist throws through GetAsync; top-level codes get no prefix.
        var prefix = input.ParentId == null ? "" : (await GetAsync(input.ParentId.Value)).Code + ".";
        // Siblings share a prefix and end in fixed-width digits, so the string maximum is the
        // highest number: last "00001.00003" gives "00003", so the new code is "00001.00004"; with
        // no siblings last is null and the code ends in 00001.
        var last = await db.SysCodes.Where(x => x.ParentId == input.ParentId).MaxAsync(x => x.Code);
        var code = new SysCodeDto
        {
            ParentId = input.ParentId, StandardCode = input.StandardCode, Name = input.Name,
            Code = prefix + (int.Parse(last?[^5..] ?? "0") + 1).ToString("D5")
        };
        db.SysCodes.Add(code);
        await db.SaveChangesAsync();
        return code;
    }

    public async Task<ICollection<SysCodeDto>> InsertManyAsync(CreateManySysCodeDto input)
    {
        List<SysCodeDto> codes = [];
        foreach (var item in input.Items)
        {
            // Each item is saved before the next is inserted, so siblings see each other: two
            // items under one parent get 00001 and then 00002.
            codes.Add(await InsertAsync(item));
        }

        return codes;
    }

    public async Task<SysCodeDto> UpdateAsync(long id, UpdateSysCodeDto input)
    {
        // Missing ids throw; ParentId and Code stay as they are, so the node keeps its place in
        // the tree.
        var code = await GetAsync(id);
        code.StandardCode = input.StandardCode;
        code.Name = input.Name;
        await db.SaveChangesAsync();
        return code;
    }

    public async Task ReGenerateCodeAsync(long? parentId)
    {
        var prefix = parentId == null ? "" : (await GetAsync(parentId.Value)).Code + ".";
        // Loads the whole subtree in one query (every row for top level, since "" matches all
        // codes), rewrites it in memory and saves it at once.
        var below = await db.SysCodes.Where(x => x.Code.StartsWith(prefix)).ToListAsync();
        var number = 0;
        // Ascending order matters: each new number is no larger than the old one, so codes already
        // rewritten never match a later child's old code. Children 00001.00002 and 00001.00005
        // become 00001.00001 and 00001.00002.
        foreach (var child in below.Where(x => x.ParentId == parentId).OrderBy(x => x.Code))
        {
            var old = child.Code;
            var code = prefix + (++number).ToString("D5");
            // The added dots stop the match at a segment boundary, catching the child and its
            // descendants only.
            foreach (var entry in below.Where(x => (x.Code + ".").StartsWith(old + ".")))
            {
                // Keeps the tail: old 00001.00005 and new 00001.00002 turn 00001.00005.00003 into
                // 00001.00002.00003.
                entry.Code = code + entry.Code[old.Length..];
            }
        }

        await db.SaveChangesAsync();
    }

    public async Task DeleteAsync(long id)
    {
        var code = await GetAsync(id);
        // Deletes the node and all of its descendants in one SQL statement without loading them;
        // siblings keep their numbers until ReGenerateCodeAsync runs.
        await db.SysCodes.Where(x => x.Id == id || x.Code.StartsWith(code.Code + ".")).ExecuteDeleteAsync();
    }

    public async Task<SysCodeDto> GetAsync(long id) =>
        await FindAsync(id) ?? throw new UserFriendlyException($"Code {id} not found.");

    public async Task<SysCodeDto> FindAsync(long id) => await db.SysCodes.FindAsync(id);

    public Task<SysCodeDto> GetByCodeAsync(string code) => db.SysCodes.FirstOrDefaultAsync(x => x.Code == code);

    /// <summary>
    /// A null parentId searches every level, not just the top level.
    /// </summary>
    public Task<SysCodeDto> GetByStandardCodeAsync(string standardCode, long? parentId) =>
        db.SysCodes.FirstOrDefaultAsync(x => x.StandardCode == standardCode && (parentId == null || x.ParentId == parentId));

    public async Task<SysCodeDto> GetByStandardCodeAsync(string standardCode, string topStandardCode)
    {
        // The top code must be top-level; an empty standardCode returns it, otherwise the first
        // match at any depth below it is returned.
        var top = await db.SysCodes.FirstOrDefaultAsync(x => x.ParentId == null && x.StandardCode == topStandardCode);
        return top == null || string.IsNullOrEmpty(standardCode) ? top : await db.SysCodes
            .FirstOrDefaultAsync(x => x.StandardCode == standardCode && x.Code.StartsWith(top.Code + "."));
    }

    public Task<SysCodeDto> GetByNameAsync(string name, long? parentId) =>
        db.SysCodes.FirstOrDefaultAsync(x => x.Name == name && (parentId == null || x.ParentId == parentId));

    /// <summary>
    /// Here a null parentId means top level, unlike the lookups above, and a null id excludes no
    /// row.
    /// </summary>
    public Task<bool> ExistStandardCodeAsync(string standardCode, long? parentId, long? id) =>
        db.SysCodes.AnyAsync(x => x.StandardCode == standardCode && x.ParentId == parentId && x.Id != id);

    public async Task<List<SysCodeDto>> FindChildrenAsync(long? parentId, bool recursive)
    {
        // Recursive with a null parent gives prefix "", which matches all rows; recursive with a
        // missing parent gives ".", which no computed code starts with. The recursive result
        // leaves out the parent itself and, ordered by Code, lists each node before its
        // descendants.
        var prefix = !recursive || parentId == null ? "" : (await FindAsync(parentId.Value))?.Code + ".";
        return await db.SysCodes.Where(x => recursive ? x.Code.StartsWith(prefix) : x.ParentId == parentId)
            .OrderBy(x => x.Code).ToListAsync();
    }

    public async Task<List<SysCodeDto>> FindChildrenAsync(string topStandardCode, string standardCode, bool recursive)
    {
        var code = await GetByStandardCodeAsync(standardCode, topStandardCode);
        // No match gives an empty list, never null.
        return code == null ? [] : await FindChildrenAsync(code.Id, recursive);
    }

    public Task<List<SysCodeDto>> GetListAsync(List<long> ids) => db.SysCodes.Where(x => ids.Contains(x.Id)).ToListAsync();

    /// <summary>
    /// parentStandardCode becomes the standardCode argument, so this returns the direct children of
    /// that code.
    /// </summary>
    public Task<List<SysCodeDto>> GetByParentStandardCodeAsync(string parentStandardCode, string topStandardCode) =>
        FindChildrenAsync(topStandardCode, parentStandardCode, false);

    public Task<List<SysCodeDto>> GetByParentIdAsync(long parentId) => FindChildrenAsync(parentId, false);
}
