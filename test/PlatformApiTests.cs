/*
 * Hosts the app in memory through WebApplicationFactory and checks three HTTP round trips: RSA
 * encrypt then decrypt, code renumbering after a delete, and blob upload, download, rename and
 * filtered listing. xUnit makes a new instance per test, so each test gets a fresh temporary
 * SQLite file and numbering restarts at 00001, while the key file and the files folder are shared
 * on disk.
 */
using System.Net;
using System.Net.Http.Json;
using IxvoLio.Abp.Platform.Blobs;
using IxvoLio.Abp.Platform.Encrypts;
using IxvoLio.Abp.Platform.SysCodes;
using Microsoft.AspNetCore.Mvc.Testing;
using Volo.Abp.Application.Dtos;
using Xunit;

namespace IxvoLio.Abp.Platform.Tests;

public class PlatformApiTests
{
    /// <summary>
    /// GetTempFileName creates an empty file; EnsureCreated at startup finds no tables there and
    /// builds them.
    /// </summary>
    private readonly HttpClient _client = new WebApplicationFactory<Program>()
        .WithWebHostBuilder(b => b.UseSetting("ConnectionStrings:Default", $"Data Source={Path.GetTempFileName()}"))
        .CreateClient();

    /// <summary>
    /// Fails the test on any non-success status before reading the JSON.
    /// </summary>
    private async Task<T> PostAsync<T>(string url, object body) =>
        await (await _client.PostAsJsonAsync(url, body)).EnsureSuccessStatusCode().Content.ReadFromJsonAsync<T>();

    [Fact]
    public async Task Rsa_decrypt_returns_encrypted_text()
    {
        var encrypted = await PostAsync<RsaEncryptOutputDto>("api/platform/rsa/encrypt", new RsaEncryptInputDto { Text = "hello" });
        Assert.NotEqual("hello", encrypted.Text);
        var decrypted = await PostAsync<RsaEncryptOutputDto>("api/platform/rsa/decrypt", encrypted);
        Assert.Equal("hello", decrypted.Text);
    }

    [Fact]
    public async Task SysCode_regenerate_closes_codes_up_after_delete()
    {
        var top = await PostAsync<SysCodeDto>("api/platform/syscode", new CreateSysCodeDto { StandardCode = "top" });
        var children = await PostAsync<List<SysCodeDto>>("api/platform/syscode/many", new CreateManySysCodeDto
        {
            Items = [new() { ParentId = top.Id }, new() { ParentId = top.Id, StandardCode = "b" }]
        });
        // The top code is 00001, and the two children, inserted in order, get 00001.00001 and
        // 00001.00002.
        Assert.Equal("00001 00001.00001 00001.00002", $"{top.Code} {children[0].Code} {children[1].Code}");
        (await _client.DeleteAsync($"api/platform/syscode?id={children[0].Id}")).EnsureSuccessStatusCode();
        (await _client.PutAsync($"api/platform/syscode/regenerate-code?parentId={top.Id}", null)).EnsureSuccessStatusCode();
        // After the first child is deleted and the parent renumbered, child "b" moves from
        // 00001.00002 to 00001.00001; giving only topStandardCode resolves to top's direct
        // children.
        var left = Assert.Single(await _client.GetFromJsonAsync<List<SysCodeDto>>(
            "api/platform/syscode/children/by-standardCode?topStandardCode=top"));
        Assert.Equal("b 00001.00001", $"{left.StandardCode} {left.Code}");
    }

    [Fact]
    public async Task Blob_upload_downloads_renames_and_lists()
    {
        // The form part is named "File" to bind UploadFileInputDto.File; it carries no content
        // type, so the stored FileType falls back to application/octet-stream.
        var form = new MultipartFormDataContent { { new ByteArrayContent([1, 2, 3]), "File", "a.bin" } };
        var file = await (await _client.PostAsync("api/platform/blob-file/upload", form)).Content.ReadFromJsonAsync<BlobFileDto>();
        Assert.Equal([1, 2, 3], await _client.GetByteArrayAsync($"api/platform/blob-file/{file.Id}"));
        // The rename response is not checked here; the filtered list proves it, since "b.bin" only
        // matches after the rename.
        await _client.PutAsJsonAsync($"api/platform/blob-file/rename?id={file.Id}", new BlobFileReNameDto { FileName = "b.bin" });
        var list = await _client.GetFromJsonAsync<PagedResultDto<BlobFileDto>>("api/platform/blob-file?filter=b.bin");
        Assert.Equal(file.Id, Assert.Single(list.Items).Id);
        // GetFileAsync yields null for an unknown id, and the test expects this to reach the
        // client as 404.
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync($"api/platform/blob-file/{Guid.NewGuid()}")).StatusCode);
    }
}
