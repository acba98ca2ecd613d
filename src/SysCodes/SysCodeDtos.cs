/*
 * Request and result shapes layered by inheritance: the update fields, plus ParentId for create,
 * plus Id and the computed Code for the stored row.
 */
namespace IxvoLio.Abp.Platform.SysCodes;

public class UpdateSysCodeDto
{
    public string StandardCode { get; set; }
    public string Name { get; set; }
}

public class CreateSysCodeDto : UpdateSysCodeDto
{
    public long? ParentId { get; set; }
}

public class SysCodeDto : CreateSysCodeDto
{
    public long Id { get; set; }
    public string Code { get; set; }
}

public class CreateManySysCodeDto
{
    public List<CreateSysCodeDto> Items { get; set; }
}
