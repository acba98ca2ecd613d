/*
 * Maps the hierarchical system code API onto HTTP by delegating each action to the injected
 * ISysCodeAppService, which the controller also implements. Codes are keyed by long ids and looked
 * up by code, standard code, name or parent, with parentId and topStandardCode scoping lookups
 * within the tree. The controller adds no logic of its own, so validation, null results and errors
 * all come from the service.
 */
using Asp.Versioning;
using IxvoLio.Abp.Platform.SysCodes;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;

namespace IxvoLio.Abp.Platform.Controllers;

[ControllerName("Platform")]
[Route("api/platform/syscode")]
public class SysCodeController : PlatformController, ISysCodeAppService
{
    private readonly ISysCodeAppService _appService;

    public SysCodeController(ISysCodeAppService appService)
    {
        _appService = appService;
    }

    [HttpPost]
    public Task<SysCodeDto> InsertAsync(CreateSysCodeDto input)
    {
        return _appService.InsertAsync(input);
    }

    [HttpPost("many")]
    public Task<ICollection<SysCodeDto>> InsertManyAsync(CreateManySysCodeDto input)
    {
        return _appService.InsertManyAsync(input);
    }

    /// <summary>
    /// With no template here, id is not part of the route, so the caller supplies it as a request
    /// value outside the path, while input carries the new values.
    /// </summary>
    [HttpPut]
    public Task<SysCodeDto> UpdateAsync(long id, UpdateSysCodeDto input)
    {
        return _appService.UpdateAsync(id, input);
    }

    [HttpPut("regenerate-code")]
    public Task ReGenerateCodeAsync(long? parentId)
    {
        return _appService.ReGenerateCodeAsync(parentId);
    }

    /// <summary>
    /// As with UpdateAsync, id is not in the route template.
    /// </summary>
    [HttpDelete]
    public Task DeleteAsync(long id)
    {
        return _appService.DeleteAsync(id);
    }

    [HttpGet("{id}")]
    public Task<SysCodeDto> GetAsync(long id)
    {
        return _appService.GetAsync(id);
    }

    [HttpGet("find/{id}")]
    public Task<SysCodeDto> FindAsync(long id)
    {
        return _appService.FindAsync(id);
    }

    [HttpGet("by-code")]
    public Task<SysCodeDto> GetByCodeAsync(string code)
    {
        return _appService.GetByCodeAsync(code);
    }

    [HttpGet("by-standardCode")]
    public Task<SysCodeDto> GetByStandardCodeAsync(string standardCode, long? parentId = null)
    {
        return _appService.GetByStandardCodeAsync(standardCode, parentId);
    }

    /// <summary>
    /// This overload and the one above share a method name, so distinct route templates let routing
    /// choose between them by URL; here the lookup is scoped by topStandardCode and not by
    /// parentId.
    /// </summary>
    [HttpGet("by-standardCode-and-topStandardCode")]
    public Task<SysCodeDto> GetByStandardCodeAsync(string standardCode, string topStandardCode)
    {
        return _appService.GetByStandardCodeAsync(standardCode, topStandardCode);
    }

    [HttpGet("by-name-and-topStandardCode")]
    public Task<SysCodeDto> GetByNameAsync(string name, long? parentId = null)
    {
        return _appService.GetByNameAsync(name, parentId);
    }

    [HttpGet("exist-standardCode")]
    public Task<bool> ExistStandardCodeAsync(string standardCode, long? parentId = null, long? id = null)
    {
        return _appService.ExistStandardCodeAsync(standardCode, parentId, id);
    }

    [HttpGet("children")]
    public Task<List<SysCodeDto>> FindChildrenAsync(long? parentId, bool recursive = false)
    {
        return _appService.FindChildrenAsync(parentId, recursive);
    }

    /// <summary>
    /// FindChildrenAsync is overloaded the same way: this variant finds its starting point by
    /// standard codes and not by a parent id, and recursive is passed through unchanged.
    /// </summary>
    [HttpGet("children/by-standardCode")]
    public Task<List<SysCodeDto>> FindChildrenAsync(string topStandardCode, string standardCode = "",
        bool recursive = false)
    {
        return _appService.FindChildrenAsync(topStandardCode, standardCode, recursive);
    }

    /// <summary>
    /// The id list is sent with a POST request, not a GET.
    /// </summary>
    [HttpPost("get-by-ids")]
    public Task<List<SysCodeDto>> GetListAsync(List<long> ids)
    {
        return _appService.GetListAsync(ids);
    }

    [HttpGet("get-by-parentStandardCode")]
    public Task<List<SysCodeDto>> GetByParentStandardCodeAsync(string parentStandardCode, string topStandardCode)
    {
        return _appService.GetByParentStandardCodeAsync(parentStandardCode, topStandardCode);
    }

    [HttpGet("get-by-parentId")]
    public Task<List<SysCodeDto>> GetByParentIdAsync(long parentId)
    {
        return _appService.GetByParentIdAsync(parentId);
    }
}
