using System.Net.Http.Json;
using IxvoLio.Abp.Platform.Encrypts;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace IxvoLio.Abp.Platform.Tests;

public class PlatformApiTests
{
    private readonly HttpClient _client = new WebApplicationFactory<Program>()
        .WithWebHostBuilder(b => b.UseSetting("ConnectionStrings:Default", $"Data Source={Path.GetTempFileName()}"))
        .CreateClient();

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
}
